/*
 * Holds the TextManager keys for the archive settings; unlike the other key holders here it is
 * public.
 */
namespace Syrofen.DataIntegration
{
    public struct FileDestinationArchiveOptionsSettingsKeys
    {
        public const string EnableArchive = "hdi_EnableArchive";
        public const string ArchiveDirectory = "hdi_ArchiveDirectory";
        public const string FileExtensionsToArchive = "hdi_FileExtensionsToArchive";
        public const string EnableUTCTimeStamp = "hdi_EnableUTCTimeStamp";
    }
}
