/*
 * Holds the key that DataExchangeSource resolves to read the source file path.
 */
namespace Syrofen.DataIntegration
{
    internal struct FileSourceSettingsKeys
    {
        public const string SourceFileName = "hdi_SourceFileName";
    }
}
