/*
 * Holds the TextManager key for the results-file name setting.
 */
namespace Syrofen.DataIntegration
{
    internal struct ResultsFileSettingsKeys
    {
        public const string ResultsFileName = "hdi_ResultsFileName";
    }
}
