#region Using Directives

using System;
using Syrofen.Support.OOP.CommandLine;

#endregion

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    /// <summary>
    /// Describes one comparison of a SQL query WHERE clause. JoinOperator determines whether the comparison
    /// is joined to the others with an AND or an OR.
    /// </summary>
    public class DatabaseQueryFilter
    {
        public DatabaseQueryFilter(string columnName, string comparisonOperator, string comparisonValue, string joinOperator = "AND")
        {
            ColumnName = columnName;
            ComparisonOperator = comparisonOperator;
            ComparisonValue = comparisonValue;
            JoinOperator = joinOperator;
        }

        #region Properties
        // ColumnName in WHERE ColumnName ComparisonOperator ComparisonValue JoinOperator ColumnName ....
        public string ColumnName { get; set; }
        // Comparison Operator in WHERE ColumnName ComparisonOperator ComparisonValue JoinOperator ColumnName ....
        public string ComparisonOperator { get; set; }
        // Comparison Value in WHERE ColumnName ComparisonOperator ComparisonValue JoinOperator ColumnName ....
        public string ComparisonValue { get; set; }
        // Join Operator in WHERE ColumnName ComparisonOperator ComparisonValue JoinOperator ColumnName .... Supported values: AND, OR
        public string JoinOperator { get; set; }
        #endregion

    }
}
