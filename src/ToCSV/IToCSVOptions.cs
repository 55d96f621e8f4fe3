/*
 * Declares the read-only CSV export options. ToCSVOptions implements them and the export context
 * forwards them, so exchangers can read them through either object.
 */
namespace Syrofen.DataIntegration.ToCSV
{
    public interface IToCSVOptions
    {
        string TimeStampFormatString { get; }

        string ElementIDColumnLabel { get; }

        string TimeStampColumnLabel { get; }

        string ValueColumnLabel { get; }

        string UnitColumnLabel { get; }

        string FieldNameColumnLabel { get; }

        string UnitLabel { get; }

        bool EnableUnitColumn { get; }

        bool EnableFieldNameColumn { get; }

        bool EnableAppend { get; }

        bool EnableColumnHeaders { get; }
    }
}
