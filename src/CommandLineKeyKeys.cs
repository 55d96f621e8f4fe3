/*
 * Holds the TextManager keys for the command-line switch names, such as output level, log file,
 * assembly and class, unattended mode and the settings file.
 */
namespace Syrofen.DataIntegration
{
    internal struct CommandLineKeyKeys
    {
        public const string OutputLevelKey = "hdi_CommandLineKey_OutputLevel";
        public const string LogFileNameKey = "hdi_CommandLineKey_LogFileName";
        public const string AssemblyKey = "hdi_CommandLineKey_Assembly";
        public const string ClassKey = "hdi_CommandLineKey_Class";
        public const string UnattendedKey = "hdi_CommandLineKey_Unattended";
        public const string Context = "hdi_CommandLineKey_Context";
        public const string Properties = "hdi_CommandLineKey_Properties";
        public const string SeqURL = "hdi_CommandLineKey_SeqURL";
        public const string SeqApiKey = "hdi_CommandLineKey_SeqApiKey";
        public const string SecondarySeqURL = "hdi_CommandLineKey_SecondarySeqURL";
        public const string SecondarySeqApiKey = "hdi_CommandLineKey_SecondarySeqApiKey";
        /// <summary>
        /// NewDataExchangeContext resolves this key to find the settings-file argument.
        /// </summary>
        public const string SettingsFile = "hdi_CommandLineKey_SettingsFile";
    }
}
