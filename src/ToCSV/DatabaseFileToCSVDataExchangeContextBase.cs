/*
 * Serves as the shared context for exports from a source file to a CSV file. It resolves the
 * source and destination paths from the settings and exposes the archive and CSV options by
 * forwarding every option property to one of two helper objects. The constructor first resolves
 * the destination file. It then builds the archive options with that file's folder as the source
 * directory, and last builds the CSV options. All later getters read through those two helpers,
 * and both paths are read on first access and cached, so the settings are consulted once per path.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.OOP.Configuration;
using Syrofen.DataIntegration.Support;
using Syrofen.Support.OOP.Library;

namespace Syrofen.DataIntegration.ToCSV
{
    public abstract class DatabaseFileToCSVDataExchangeContextBase : DataExchangeContextBase, IFileArchiverSettings, IToCSVOptions
    {

        #region Factory Methods

        #endregion

        #region Private Fields

        /// <summary>
        /// Cached destination path; null means it has not been read yet, so the first
        /// DataExchangeDestination call reads it from the settings.
        /// </summary>
        FilePath m_dataExchangeDestination = null;
        /// <summary>
        /// Cached source path, filled the same way on the first DataExchangeSource call.
        /// </summary>
        FilePath m_dataExchangeSource = null;

        #endregion

        #region Construction

        /// <summary>
        /// Creates an instance of the DatabaseFileToCSVDataExchangeContextBase.
        /// </summary>
        /// <param name="logger">An ActionLogger instance to use for
        /// logging.</param>
        /// <param name="configurationReader">An IConfigurationReader instance
        /// to use for reading settings from a configuration mechanism.</param>
        public DatabaseFileToCSVDataExchangeContextBase(ActionLogger logger,
            IConfigurationReader configurationReader)
            : base(logger, configurationReader)
        {

            // The destination is resolved here, during construction, through the lazy getter
            // further down, and its folder becomes the source directory handed to the archive
            // options.
            FilePath filePathDataExchangeDestination = this.DataExchangeDestination as FilePath;
            // GetDirectory(false) yields the folder of the export file; for example, an export at
            // Out\res.csv gives Out.
            DirectoryPath directoryPathSourceDirectory = new DirectoryPath(filePathDataExchangeDestination.GetDirectory(false));
            ArchiveOptions = new FileDestinationArchiveOptions(configurationReader, directoryPathSourceDirectory, filePathDataExchangeDestination);
            // The one-argument ToCSVOptions constructor leaves its logger unset, so option reads
            // made through this context are not written to the log.
            ToCSVOptions = new ToCSVOptions(configurationReader);
        }

        #endregion

        #region Configuration Options

        #region FileArchiver Options

        /// <summary>
        /// The archive getters below only forward to ArchiveOptions, so their values and defaults
        /// are whatever FileDestinationArchiveOptions reads from the settings.
        /// </summary>
        public bool EnableArchive
        {
            get
            {  
                return ArchiveOptions.EnableArchive;
            }
        }

        public DirectoryPath ArchiveDirectory
        {
            get { return ArchiveOptions.ArchiveDirectory; }
        }

        public IList<string> FileExtensionsToArchive
        {
            get { return ArchiveOptions.FileExtensionsToArchive; }
        }

        public bool EnableUTCTimeStamp
        {
            get
            {
                return ArchiveOptions.EnableUTCTimeStamp;
            }
        }

        public DirectoryPath SourceDirectory
        {
            get
            {
                return ArchiveOptions.SourceDirectory;
            }
        }

        public FilePath SourceFile
        {
            get
            {
                return ArchiveOptions.SourceFile;
            }
        }

        public FilePath EssentialFile
        {
            get 
            {
                return ArchiveOptions.EssentialFile;
            }
        }

        public string EssentialFileNotFoundTextManagerKey
        {
           get
            {
              return ArchiveOptions.EssentialFileNotFoundTextManagerKey;   
            }
        }

        public bool CheckForEssentialFileExtension
        {
           get
            {
             return ArchiveOptions.CheckForEssentialFileExtension;   
            }
         }

        public string EssentialFileExtensionNotIncludedKey
        {
             get
            {
              return ArchiveOptions.EssentialFileExtensionNotIncludedKey;   
            }
        }

        #endregion

        #region ToCSV Options

        #region Timestamp Format Option

        /// <summary>
        /// The CSV getters below forward to ToCSVOptions, which reads each setting on first use and
        /// caches it.
        /// </summary>
        public string TimeStampFormatString
        {
            get
            {
                return ToCSVOptions.TimeStampFormatString;
            }
        }

        #endregion

        #region ElementID Column Label Option

        public string ElementIDColumnLabel
        {
            get
            {
                return ToCSVOptions.ElementIDColumnLabel;
            }
        }

        #endregion

        #region TimeStamp Column Label Option

        public string TimeStampColumnLabel
        {
            get
            {
                return ToCSVOptions.TimeStampColumnLabel;
            }
        }

        #endregion
 
        #region Value Column Label Option

        public string ValueColumnLabel
        {
            get
            {
                return ToCSVOptions.ValueColumnLabel;
            }
        }

        #endregion

        #region Unit Column Label Option

        public string UnitColumnLabel
        {
            get
            {
                return ToCSVOptions.UnitColumnLabel;
            }
        }

        #endregion

        #region FieldName Column Label Option

        public string FieldNameColumnLabel
        {
            get
            {
                return ToCSVOptions.FieldNameColumnLabel;
            }
        }

        #endregion

        #region Unit Label Option

        public string UnitLabel
        {
            get
            {
                return ToCSVOptions.UnitLabel;
            }
        }

        #endregion

        #region EnableUnitColumn Option

        public bool EnableUnitColumn
        {
            get
            {
                return ToCSVOptions.EnableUnitColumn;
            }
        }

        #endregion

        #region EnableFieldNameColumn Option
        public bool EnableFieldNameColumn
        {
            get
            {
                return ToCSVOptions.EnableFieldNameColumn;
            }
        }
        #endregion
 
        #region Enable Append

        public bool EnableAppend
        {
            get
            {
                return ToCSVOptions.EnableAppend;
            }
        }

        #endregion

        #region Column Headers

        public bool EnableColumnHeaders
        {
            get
            {
                return ToCSVOptions.EnableColumnHeaders;
            }
        }

        #endregion

        #endregion

        #endregion

        #region DataExchangeContextBase Implementation

        /// <summary>
        /// The setting name is itself looked up through TextManager and read through ReadFilePath
        /// with string.Empty as the default; once a path is cached, later calls skip the reader
        /// entirely.
        /// </summary>
        public override object DataExchangeDestination
        {
            get 
            { 
                if (m_dataExchangeDestination == null)
                {
                    m_dataExchangeDestination = ReadFilePath(TextManager.Current[ToCSVSettingsKeys.ExportFileName], string.Empty);
                }
                return m_dataExchangeDestination; 
            }
        }

        /// <summary>
        /// Resolved the same way as the destination, from the source-file setting name in
        /// FileSourceSettingsKeys.
        /// </summary>
        public override object DataExchangeSource
        {
            get
            {
                if (m_dataExchangeSource == null)
                {
                    m_dataExchangeSource = ReadFilePath(TextManager.Current[FileSourceSettingsKeys.SourceFileName], string.Empty);
                }
                return m_dataExchangeSource;
            }
        }

        #endregion
    
        #region Properties

        /// <summary>
        /// Both helpers are set once in the constructor, and every option property depends on them
        /// being non-null.
        /// </summary>
        private FileDestinationArchiveOptions ArchiveOptions { get; set; }

        private ToCSVOptions ToCSVOptions { get; set; }

        #endregion

    }
}
