using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration.Support
{
    public class FileDestinationArchiveOptions : IFileArchiverSettings
    {
        private bool m_enableArchive;
        private DirectoryPath m_archiveDirectory;
        private IList<string> m_fileExtensionsToArchive;
        private bool m_enableUTCTimeStamp;

        public FileDestinationArchiveOptions(IConfigurationReader configurationReader, DirectoryPath sourceDirectory, FilePath essentialFile)
        {
            ConfigurationReader = configurationReader;
            SourceDirectory = sourceDirectory;
            EssentialFile = essentialFile;

            InitializeFlags();
        }

        /// <summary>
        /// Archive flag determined by reading the EnableArchive configuration entry.
        /// </summary>
        public bool EnableArchive
        {
            get
            {
                if(!EnableArchiveInitialized)
                {
                    m_enableArchive = ConfigurationReader.ReadBoolean(TextManager.Current["hdi_EnableArchive"], false);
                    EnableArchiveInitialized = true;
                }

                return m_enableArchive;
            }
        }

        /// <summary>
        /// Archive Directory read from the ArchiveDirectory configuration entry.
        /// </summary>
        public DirectoryPath ArchiveDirectory
        {
            get
            {
                if (m_archiveDirectory == null)
                {
                    m_archiveDirectory = new DirectoryPath(ConfigurationReader.ReadString(TextManager.Current["hdi_ArchiveDirectory"], string.Empty));
                } 

                return m_archiveDirectory;
            }
        }

        /// <summary>
        /// List of File Archive Extensions read as comma separated values from the configuration.
        /// </summary>
        public IList<string> FileExtensionsToArchive
        {
            get
            {
                if(m_fileExtensionsToArchive == null)
                {
                    m_fileExtensionsToArchive = new List<string>();

                    string csvOfFileExtensionsToArchive = ConfigurationReader.ReadString(TextManager.Current["hdi_FileExtensionsToArchive"], null);

                    // The following logic removes any potential duplications.

                    IDictionary<string, int> dictionary = new Dictionary<string, int>();
                    
                    
                    foreach(string fileExtension in StringLibrary.TokenizeCsv(csvOfFileExtensionsToArchive))
                    {
                        if(!dictionary.ContainsKey(fileExtension))
                        {
                            dictionary.Add(fileExtension, 0);
                            m_fileExtensionsToArchive.Add(fileExtension);
                        }
                    }                    
                }

                return m_fileExtensionsToArchive;
            }
        }

        /// <summary>
        /// Enable archive UTC timestamp read from the EnableUTCTimeStamp configuration entry.
        /// </summary>
        public bool EnableUTCTimeStamp
        {
            get
            {
                if(!EnableUTCTimeStampInitialized)
                {
                    m_enableUTCTimeStamp = ConfigurationReader.ReadBoolean(TextManager.Current["hdi_EnableUTCTimeStamp"], false);
                    EnableUTCTimeStampInitialized = true;
                }

                return m_enableUTCTimeStamp;
            }
        }

        /// <summary>
        /// Source directory archived files are enumerated from.
        /// </summary>
        public DirectoryPath SourceDirectory { get; private set; }

        /// <summary>
        /// Single file archival not supported.  SourceFile property always returns null.
        /// </summary>
        public FilePath SourceFile { get { return null; } }

        /// <summary>
        /// File checked to verify exists before performing a file archive.
        /// </summary>
        public FilePath EssentialFile { get; private set; }

        /// <summary>
        /// Static Key used for accessing localized/translated message invoked if EssentialFile could not be found.
        /// </summary>
        public string EssentialFileNotFoundTextManagerKey
        {
            get
            {
                return "hdi_LogMessage_PreviousOutputNotFoundBeforeArchive";
            }
        }

        /// <summary>
        /// Indicates if essential file extension should be considered.  Always true.
        /// </summary>
        public bool CheckForEssentialFileExtension
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Static Key used for accessing localized/translated message invoked if EssentialFile extension was not matched in FileExtensionsToArchive.
        /// </summary>
        public string EssentialFileExtensionNotIncludedKey
        {
            get
            {
                return "hdi_LogMessage_PreviousOutputFileExtensionNotIncluded";
            }
        }

        private void InitializeFlags()
        {
            EnableArchiveInitialized = false;
            EnableUTCTimeStampInitialized = false;
        }

        private IConfigurationReader ConfigurationReader { get; set; }


        /// <summary>
        /// Internal flag used to verify EnableArchive field was initialized.
        /// </summary>
        private bool EnableArchiveInitialized { get; set; }

        /// <summary>
        /// Internal flag used to verify EnableUTCTimeStamp field was initialized.
        /// </summary>
        private bool EnableUTCTimeStampInitialized { get; set; }
    }
}
