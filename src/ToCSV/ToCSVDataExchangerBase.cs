/*
 * Provides the shared plumbing for CSV exporters: it turns command-line arguments into a context
 * built from a settings file, and owns the single StreamWriter that derived classes write rows
 * through. A derived exchanger opens the writer with OpenStreamWriter, writes through the
 * StreamWriter property and calls CloseStreamWriter when it is done. IsAppending tells it whether
 * rows are being added to an existing file.
 */
using System;

using System.IO;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.CommandLine;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.DataIntegration.Support;

namespace Syrofen.DataIntegration.ToCSV
{
    public abstract class ToCSVDataExchangerBase: ToFileDataExchangerBase
    {
        #region Private Fields

        private StreamWriter m_streamWriter = null;

        #endregion

        #region Protected Fields

        /// <summary>
        /// Field separator for derived writers building CSV rows.
        /// </summary>
        protected const string COMMA = ",";

        #endregion

        #region Construction

        public ToCSVDataExchangerBase()
        {
        }

        #endregion

        #region IPluginDataExchanger Implementation

        public override object NewDataExchangeContext(string[] arguments)
        {
            // The command-line switch name is itself text from TextManager, so arguments must use
            // whatever that lookup returns.
            string kSettingsFile = TextManager.Current[CommandLineKeyKeys.SettingsFile];
            CommandLineArgumentsHelper commandLineArgumentsHelper = new CommandLineArgumentsHelper(arguments, new string[] { kSettingsFile });
            // A missing settings-file switch is only logged, not treated as an error; the value
            // lookup still runs afterwards.
            if(!commandLineArgumentsHelper.IsCommandLineKeyPresent(kSettingsFile) && Logger != null)
            {
                Logger.WriteMessage(OutputLevel.Normal, TextManager.Current[LogMessageKeys.ToCSVDataExchangerBase_SettingsFileKeyNotPresent, kSettingsFile]);
            }
            string settingsFileValue = commandLineArgumentsHelper.GetCommandLineValue(kSettingsFile);
            IConfigurationReader configurationReader = new SettingsFileReader(Logger, new FilePath(settingsFileValue));
            // Derived classes build the concrete context from this reader, so every option they
            // expose comes from this one settings file.
            return NewToCSVDataExchangeContext(Logger, configurationReader);
        }
       
        #endregion

        #region Abstract Methods

        abstract protected object NewToCSVDataExchangeContext(ActionLogger logger, IConfigurationReader configurationReader);

        #endregion

        #region Write Methods

        protected bool OpenStreamWriter(DataExchangeContextBase dataExchangeContext)
        {
            IToCSVOptions toCSVOptions = dataExchangeContext as IToCSVOptions;

            FilePath destinationFile = GetDataExchangeDestinationAsFilePath(dataExchangeContext);
            string errorMessage = string.Empty;
            // EnsureExists prepares the destination before it is opened; on failure its message is
            // logged and no writer is created.
            if (!destinationFile.EnsureExists(out errorMessage))
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Normal,
                        TextManager.Current[LogMessageKeys.FailedToCreateDataExchangeDestinationDirectory, destinationFile.Path, errorMessage]);
                }
                return false;
            }
            try
            {
                // Appending needs both the option and an existing file; for example, with
                // EnableAppend true but no file yet, a new file is created and IsAppending is
                // false. In every other case CreateText overwrites any existing file.
                if (toCSVOptions.EnableAppend && destinationFile.GetExists())
                {
                    m_streamWriter = System.IO.File.AppendText(destinationFile.GetFullPath());
                    IsAppending = true;
                }
                else
                {
                    m_streamWriter = System.IO.File.CreateText(destinationFile.GetFullPath());
                    IsAppending = false;
                }
            }
            catch (Exception e)
            {
                // Failures to open, such as a locked file or missing permissions, are logged with
                // the exception and reported as false instead of being thrown.
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Normal, TextManager.Current[LogMessageKeys.FailedToAccessDataExchangeDestination, destinationFile.Path]);
                    Logger.WriteException(e, false);
                }
                return false;
            }

            return true;
        }

        protected void CloseStreamWriter()
        {
            if (StreamWriter != null)
            {
                StreamWriter.Close();
                // Clearing the field makes a second CloseStreamWriter call do nothing and lets
                // OpenStreamWriter start fresh.
                m_streamWriter = null;
            }
        }

        protected StreamWriter StreamWriter
        {
            get { return m_streamWriter; }
        }

        protected bool IsAppending { get; set; }

        #endregion

    }

}
