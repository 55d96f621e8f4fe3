/*
 * Lists the column data types for a database schema, each with an explicit integer value fixed in
 * the declaration.
 */
namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    public enum DatabaseSchemaDataType
    {
        Int32 = 0,
        Int64 = 1,
        Single = 2,
        Double = 3,
        Boolean = 4,
        String = 5,
        DateTime = 6,
        Index_UserSpecifiedPrecision = 7,
        Numeric_UserSpecifiedPrecision = 8,
    }
}
