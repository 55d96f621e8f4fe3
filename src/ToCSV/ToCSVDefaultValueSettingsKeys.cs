/*
 * Holds the TextManager keys whose texts supply the default column labels, unit label and
 * timestamp format used when a setting is absent from the settings file.
 */
namespace Syrofen.DataIntegration.ToCSV
{
    internal struct ToCSVDefaultValueSettingsKeys
    {
        public const string DefaultTimeStampFormatString = "hdi_DefaultTimeStampFormatString";
        public const string DefaultElementIDColumnLabel = "hdi_DefaultElementIDColumnLabel";
        public const string DefaultTimeStampColumnLabel = "hdi_DefaultTimeStampColumnLabel";
        public const string DefaultValueColumnLabel = "hdi_DefaultValueColumnLabel";
        public const string DefaultUnitColumnLabel = "hdi_DefaultUnitColumnLabel";
        public const string DefaultFieldNameColumnLabel = "hdi_DefaultFieldNameColumnLabel";
        public const string DefaultUnitLabel = "hdi_DefaultUnitLabel";
    }
}
