/*
 * Adds a source-file check to the CSV exchanger: before the inherited preparation runs, the source
 * path of the exchange is validated. Derived classes supply the text keys for the invalid-path and
 * missing-path messages.
 */
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.DataIntegration;
using Syrofen.Domain;
using Syrofen.Support.OOP.Logging;
using Syrofen.DataIntegration.Support;

namespace Syrofen.DataIntegration.ToCSV
{
    public abstract class FileToCSVDataExchangerBase : ToCSVDataExchangerBase
    {
        #region Construction

        public FileToCSVDataExchangerBase()
        {
        }

        #endregion

        #region IPluginDataExchanger Implementation

        /// <summary>
        /// The source check comes first and short-circuits, so a bad source path stops the exchange
        /// before the base class does any of its own preparation.
        /// </summary>
        public override bool BeforeDoDataExchange(object dataExchangeContext)
        {
            if (!ValidateDataExchangeSource(dataExchangeContext))
            {
                return false;
            }

            return base.BeforeDoDataExchange(dataExchangeContext);
        }

        #endregion

        #region Source Validation

        bool ValidateDataExchangeSource(object dataExchangeContext)
        {
            FilePath dataExchangeSource = GetDataExchangeSourceAsFilePath(dataExchangeContext);
            return ValidateSourcePath(dataExchangeSource, SourceFileInvalidPathMessageKey, SourceFileMissingPathMessageKey);
        }

        #endregion

        #region Abstract Properties

        /// <summary>
        /// Both keys are passed to ValidateSourcePath, which reports an invalid or missing source
        /// with them.
        /// </summary>
        public abstract string SourceFileInvalidPathMessageKey { get; }

        public abstract string SourceFileMissingPathMessageKey { get; }

        #endregion

    }

}
