/*
 * Checks a SQL Server connection string by opening a connection with it.
 */
using System;
using Microsoft.Data.SqlClient;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    /// <summary>
    /// Holds one connection string. The logger is optional and can only be set through
    /// SetActionLogger; without it, validation writes nothing.
    /// </summary>
    public class SQLServerHelper
    {
        public SQLServerHelper(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public void SetActionLogger(ActionLogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Opens a connection and disposes of it at once. Any exception, whether from a malformed
        /// string, an unreachable server or a refused login, gives false instead of being thrown.
        /// </summary>
        public bool ValidateDatabaseConnection()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    connection.Open();
                }
            }
            catch (Exception e)
            {
                if (Logger != null)
                {
                    // Writes the generic failure text first and the exception details after it.
                    Logger.WriteMessage(OutputLevel.Error, TextManager.Current["hdi_LogMessage_FailedToValidateDatabase"]);
                    Logger.WriteException(e, false);
                }
                return false;
            }

            if (Logger != null)
            {
                Logger.WriteMessage(OutputLevel.Normal, TextManager.Current["hdi_LogMessage_SuccessfullyValidatedDatabase"]);
            }
            return true;
        }

        private string ConnectionString { get; set; }

        private ActionLogger Logger { get; set; }
    }
}
