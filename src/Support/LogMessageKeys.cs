/*
 * Holds the TextManager keys for the log messages of the CSV exchangers and options.
 */
namespace Syrofen.DataIntegration.Support
{
    internal struct LogMessageKeys
    {
        public const string ReadConfigurationSetting = "hdi_LogMessage_ReadConfigurationSetting";
        public const string ToCSVDataExchangerBase_SettingsFileKeyNotPresent = "hdi_ToCSVDataExchangerBase_SettingsFileKeyNotPresent";
        public const string FailedToCreateDataExchangeDestinationDirectory = "hdi_LogMessage_FailedToCreateDataExchangeDestinationDirectory";
        public const string FailedToAccessDataExchangeDestination = "hdi_LogMessage_FailedToAccessDataExchangeDestination";
    }
}
