/*
 * Stand-in for the support library's file-system helpers: file and folder paths, source and
 * destination checks, and the archiver that moves a previous output away before it is replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.FileSystem
{
    public class DirectoryPath
    {
        public DirectoryPath(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class FilePath
    {
        public FilePath(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public static implicit operator DirectoryPath(FilePath filePath)
        {
            return filePath == null ? null : new DirectoryPath(filePath.Path);
        }

        public string GetDirectory(bool includeTrailingSeparator)
        {
            if (StringLibrary.IsBlank(Path))
            {
                return string.Empty;
            }
            string directory = System.IO.Path.GetDirectoryName(GetFullPath());
            return includeTrailingSeparator ? directory + System.IO.Path.DirectorySeparatorChar : directory;
        }

        public bool GetExists()
        {
            return !StringLibrary.IsBlank(Path) && File.Exists(Path);
        }

        public string GetFullPath()
        {
            return System.IO.Path.GetFullPath(Path);
        }

        public bool EnsureExists(out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                Directory.CreateDirectory(GetDirectory(false));
                return true;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }
        }
    }

    public static class FileSystemLibrary
    {
        public static bool ValidateSource(FilePath source, ActionLogger logger, string invalidPathKey, string missingPathKey)
        {
            if (!ValidateDestination(source, logger, invalidPathKey))
            {
                return false;
            }
            if (!source.GetExists())
            {
                WriteMessage(logger, TextManager.Current[missingPathKey, source.Path]);
                return false;
            }
            return true;
        }

        public static bool ValidateDestination(DirectoryPath destination, ActionLogger logger, string invalidPathKey)
        {
            string path = destination == null ? null : destination.Path;
            if (StringLibrary.IsBlank(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                WriteMessage(logger, TextManager.Current[invalidPathKey, path]);
                return false;
            }
            return true;
        }

        private static void WriteMessage(ActionLogger logger, string message)
        {
            if (logger != null)
            {
                logger.WriteMessage(OutputLevel.Warning, message);
            }
        }
    }

    public interface IFileArchiverSettings
    {
        bool EnableArchive { get; }

        DirectoryPath ArchiveDirectory { get; }

        IList<string> FileExtensionsToArchive { get; }

        bool EnableUTCTimeStamp { get; }

        DirectoryPath SourceDirectory { get; }

        FilePath SourceFile { get; }

        FilePath EssentialFile { get; }

        string EssentialFileNotFoundTextManagerKey { get; }

        bool CheckForEssentialFileExtension { get; }

        string EssentialFileExtensionNotIncludedKey { get; }
    }

    public class FileArchiver
    {
        private readonly ActionLogger m_logger;
        private readonly IFileArchiverSettings m_settings;

        public FileArchiver(ActionLogger logger, IFileArchiverSettings settings)
        {
            m_logger = logger;
            m_settings = settings;
        }

        public void DoArchive(string description)
        {
            if (!m_settings.EnableArchive)
            {
                return;
            }
            FilePath essentialFile = m_settings.EssentialFile;
            if (!essentialFile.GetExists())
            {
                WriteMessage(TextManager.Current[m_settings.EssentialFileNotFoundTextManagerKey, essentialFile.Path]);
                return;
            }
            if (m_settings.CheckForEssentialFileExtension && !IsExtensionToArchive(essentialFile.Path))
            {
                WriteMessage(TextManager.Current[m_settings.EssentialFileExtensionNotIncludedKey, essentialFile.Path]);
                return;
            }

            DateTime now = m_settings.EnableUTCTimeStamp ? DateTime.UtcNow : DateTime.Now;
            string archiveFolder = Path.Combine(m_settings.ArchiveDirectory.Path, now.ToString("yyyyMMdd_HHmmss_fff"));
            Directory.CreateDirectory(archiveFolder);
            foreach (string file in Directory.GetFiles(m_settings.SourceDirectory.Path).Where(IsExtensionToArchive))
            {
                File.Move(file, Path.Combine(archiveFolder, Path.GetFileName(file)));
            }
            WriteMessage(string.Format("Archived the {0} to {1}.", description, archiveFolder));
        }

        private bool IsExtensionToArchive(string file)
        {
            string extension = Path.GetExtension(file).TrimStart('.');
            return m_settings.FileExtensionsToArchive.Any(candidate => string.Equals(candidate.TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase));
        }

        private void WriteMessage(string message)
        {
            if (m_logger != null)
            {
                m_logger.WriteMessage(OutputLevel.Important, message);
            }
        }
    }
}
