/*
 * Holds the shape of one table: column data types and foreign keys in dictionaries sorted by key,
 * and the name of its primary key column.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    [Serializable]
    public class DatabaseSchemaTable
    {
        public DatabaseSchemaTable()
        {
            // Both dictionaries start empty, so callers can add entries without a null check; the
            // public setters can still replace them.
            ColumnDataTypes = new SortedDictionary<string, DatabaseSchemaDataType>();
            ForeignKeys = new SortedDictionary<string, DatabaseSchemaForeignKey>();
        }

        public SortedDictionary<string, DatabaseSchemaDataType> ColumnDataTypes { get; set; }

        public string PrimaryKeyColumnName { get; set; }

        public SortedDictionary<string, DatabaseSchemaForeignKey> ForeignKeys { get; set; }
    }
}
