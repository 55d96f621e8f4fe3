/*
 * A serializable data holder that names one column and the table that column refers to.
 */
using System;

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    [Serializable]
    public class DatabaseSchemaForeignKey
    {
        public DatabaseSchemaForeignKey() { }

        public string ColumnName { get; set; }
        public string ReferenceTableName { get; set; }
    }
}
