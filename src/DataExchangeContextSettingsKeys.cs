/*
 * Holds the TextManager keys for the general exchange settings: field and element selection, time
 * window and alignment, precision, unit conversion, batching and time option.
 */
namespace Syrofen.DataIntegration
{
    internal struct DataExchangeContextSettingsKeys
    {
        public const string FieldName = "hdi_FieldName";
        public const string ElementIDs = "hdi_ElementIDs";
        public const string ElementTags = "hdi_ElementTags";
        public const string EnableElementTags = "hdi_EnableElementTags";
        public const string MaximumTimeInSeconds = "hdi_MaximumTimeInSeconds";
        public const string MinimumTimeInSeconds = "hdi_MinimumTimeInSeconds";
        public const string AlignmentIncrementInSeconds = "hdi_AlignmentIncrementInSeconds";
        public const string EnableTimeAlignment = "hdi_EnableTimeAlignment";
        public const string ExchangePrecision = "hdi_ExchangePrecision";
        public const string UnitConversionFactor = "hdi_UnitConversionFactor";
        public const string EnableBatch = "hdi_EnableBatch";
        /// <summary>
        /// Same key string as in ToCSVSettingsKeys, so both name the same setting once resolved.
        /// </summary>
        public const string EnableFieldNameColumn = "hdi_EnableFieldNameColumn";
        public const string TimeOption = "hdi_TimeOption";
    }
}
