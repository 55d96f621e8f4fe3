/*
 * Base for exchangers that write to a file. Before the exchange, it checks the destination path.
 * Only if the path is valid does it archive earlier output, and only for contexts that carry
 * archiver settings. The returned boolean reports whether the destination passed validation.
 */
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration
{
	public abstract class ToFileDataExchangerBase : DataExchangerBase
	{
		public ToFileDataExchangerBase()
		{}

		public override bool BeforeDoDataExchange( object dataExchangeContext ) 
		{
			bool   destinationPathIsValid = ValidateDataExchangeDestination( dataExchangeContext );
			
			if ( destinationPathIsValid )
			{
				// Archiving follows validation, so existing output is not moved when the exchange
				// will not go ahead.
				ArchivePreviousOutputIfNeeded( dataExchangeContext );
			}
			return destinationPathIsValid;
		}

		private bool ValidateDataExchangeDestination( object dataExchangeContext )
		{
			FilePath    dataExchangeDestination     = GetDataExchangeDestinationAsFilePath( dataExchangeContext );
			// An invalid path is reported with the given message key.
			return ValidateDestinationPath( dataExchangeDestination , "hdi_LogMessage_InvalidPathForDataExchangeDestination" );
		}

		private void ArchivePreviousOutputIfNeeded( object dataExchangeContext )
		{
			// Contexts without IFileArchiverSettings skip archiving without error.
			if ( dataExchangeContext is IFileArchiverSettings )
			{				
				IFileArchiverSettings  fileArchiverSettings = ( IFileArchiverSettings ) dataExchangeContext;	
				var                    fileArchiver         = new FileArchiver( this.Logger, fileArchiverSettings );
				fileArchiver.DoArchive( TextManager.Current[ "hdi_previousOutput" ] );
			}			
		}

	}
}
