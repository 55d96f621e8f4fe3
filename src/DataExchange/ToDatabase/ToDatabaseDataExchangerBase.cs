/*
 * Prepares a database connection for data exchangers that write to a database, based on
 * command-line arguments. NewDataExchangeContext must run first: it resets the argument table and
 * passes the raw arguments through as the context. BeforeDoDataExchange casts that context back to
 * a string array, reads a connection string and a database type, and builds a SQL Server helper
 * for the one accepted type. It then gives the helper the logger and checks the connection,
 * returning false at the first failed step.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    public abstract class ToDatabaseDataExchangerBase : DataExchangerBase
    {
        protected Dictionary<string, CommandLineArgument> CommandLineArguments;

        protected SQLServerHelper DatabaseHelper { get; set; }

        public ToDatabaseDataExchangerBase() { }

        public override object NewDataExchangeContext(string[] arguments)
        {
            // Creating a new dictionary on each call keeps arguments from an earlier run from
            // carrying over; without this call, BeforeDoDataExchange would find it null.
            CommandLineArguments = new Dictionary<string, CommandLineArgument>();
            return arguments;
        }

        public override bool BeforeDoDataExchange(object dataExchangeContext)
        {
            // This throws InvalidCastException when the context is not a string array, so it has
            // to be the object returned by NewDataExchangeContext.
            string[] args = (string[])dataExchangeContext;

            CommandLineArguments["CONNECTION_STRING_KEY"] = new CommandLineArgument(
                TextManager.Current["hdi_CommandLineKey_ConnectionString"],
                false,
                String.Empty,
                args);

            CommandLineArguments["DATABASE_TYPE_KEY"] = new CommandLineArgument(
                TextManager.Current["hdi_CommandLineKey_DatabaseType"],
                true,
                "SQL_SERVER",
                args);

            // The check runs before any Value is read, so a missing key stops the run here, after
            // its error has been logged.
            if (MissingRequiredCommandKey())
            {
                return false;
            }

            string connectionString = (string)CommandLineArguments["CONNECTION_STRING_KEY"].Value;
            string databaseType = (string)CommandLineArguments["DATABASE_TYPE_KEY"].Value;

            // Only the exact, case-sensitive text SQL_SERVER is accepted; any other value is
            // logged as an error and returns false.
            if (databaseType == "SQL_SERVER")
            {
                DatabaseHelper = new SQLServerHelper(connectionString);
            }
            else
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Error, TextManager.Current["hdi_LogMessage_InvalidDatabaseType", databaseType]);
                }
                return false;
            }

            DatabaseHelper.SetActionLogger(Logger);

            if (!DatabaseHelper.ValidateDatabaseConnection())
            {
                return false;
            }

            return true;
        }

        protected bool MissingRequiredCommandKey()
        {
            bool missingRequiredCommandKey = false;
            // The loop keeps scanning after the first hit, so each missing non-optional key gets
            // its own error message instead of only the first one.
            foreach (CommandLineArgument arg in CommandLineArguments.Values)
            {
                if (arg.IsMissing && !arg.IsOptional)
                {
                    missingRequiredCommandKey = true;
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel.Error, TextManager.Current["hdi_ToDatabaseDataExchangerBase_CommandKeyNotPresent", arg.CommandLineKey]);
                    }
                }
            }
            return missingRequiredCommandKey;
        }
    }
}
