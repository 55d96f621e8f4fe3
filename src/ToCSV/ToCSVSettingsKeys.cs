/*
 * Holds the TextManager keys that resolve to the CSV setting names, covering the export file,
 * column labels, timestamp format and the on/off switches.
 */
namespace Syrofen.DataIntegration.ToCSV
{
    internal struct ToCSVSettingsKeys
    {
        /// <summary>
        /// Read by the export context for the destination file path, not by ToCSVOptions.
        /// </summary>
        public const string ExportFileName = "hdi_ExportFileName";
        public const string TimeStampFormatString = "hdi_TimeStampFormatString";
        public const string ElementIDColumnLabel = "hdi_ElementIDColumnLabel";
        public const string TimeStampColumnLabel = "hdi_TimeStampColumnLabel";
        public const string ValueColumnLabel = "hdi_ValueColumnLabel";
        public const string UnitColumnLabel = "hdi_UnitColumnLabel";
        public const string FieldNameColumnLabel = "hdi_FieldNameColumnLabel";
        public const string UnitLabel = "hdi_UnitLabel";
        public const string EnableUnitColumn = "hdi_EnableUnitColumn";
        public const string EnableAppend = "hdi_EnableAppend";
        public const string EnableColumnHeaders = "hdi_EnableColumnHeaders";
        public const string EnableFieldNameColumn = "hdi_EnableFieldNameColumn";
    }
}
