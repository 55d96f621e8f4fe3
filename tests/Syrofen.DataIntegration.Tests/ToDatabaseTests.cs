using System;
using System.Collections.Generic;
using Syrofen.DataIntegration.DataExchange.ToDatabase;
using Syrofen.Stubs.SqlServerStandIn;
using Syrofen.Support.OOP.Logging;
using Xunit;

namespace Syrofen.DataIntegration.Tests
{
    public class DatabasePlugin : ToDatabaseDataExchangerBase
    {
        /// <summary>
        /// Only logs a marker message and reports success, so a test can tell from the log whether
        /// the driver reached this method.
        /// </summary>
        public override bool DoDataExchange(object dataExchangeContext)
        {
            Logger.WriteMessage(OutputLevel.Important, "Database plug-in exchanged.");
            return true;
        }

        public override string DataExchangerTitle { get { return "Database"; } }

        public override Version DataExchangerVersion { get { return new Version(1, 0, 0, 0); } }

        public override string DataExchangerCopyright { get { return string.Empty; } }
    }

    public class ToDatabaseTests : IDisposable
    {
        private readonly SqlServerStandIn m_server = new SqlServerStandIn(0);

        public ToDatabaseTests()
        {
            m_server.Start();
        }

        public void Dispose()
        {
            m_server.Stop();
        }

        private static string Run(params string[] pluginArguments)
        {
            // "/d:" names the plug-in assembly and "/p2:" the full type name of DatabasePlugin,
            // and the caller's arguments are appended after these two.
            List<string> arguments = new List<string> { "/d:" + Driver.PluginAssembly, "/p2:" + typeof(DatabasePlugin).FullName };
            arguments.AddRange(pluginArguments);
            return Driver.Run(arguments.ToArray());
        }

        private string ConnectionString(int port)
        {
            // Pooling is off so each run opens a fresh connection, and the three-second connect
            // timeout keeps the unreachable-server case short.
            return "/y:Server=127.0.0.1," + port + ";User ID=u;Password=p;Encrypt=false;Pooling=false;Connect Timeout=3";
        }

        [Fact]
        public void ExchangeRunsOnceTheDatabaseConnectionIsValidated()
        {
            string log = Run(ConnectionString(m_server.Port));

            Assert.Contains("Database validated", log);
            Assert.Contains("Database plug-in exchanged.", log);
            Assert.Contains("Data exchange completed successfully.", log);
        }

        [Fact]
        public void ExchangeFailsWithoutAValidDatabase()
        {
            string oracle = Run(ConnectionString(m_server.Port), "/h:ORACLE");
            Assert.Contains("Invalid database type (ORACLE) specified.", oracle);
            Assert.Contains("Data exchange failed!", oracle);

            string noConnection = Run();
            Assert.Contains("does not contain a command for the External IPlugin (/y)", noConnection);
            Assert.Contains("Data exchange failed!", noConnection);

            SqlServerStandIn closed = new SqlServerStandIn(0);
            closed.Start();
            int closedPort = closed.Port;
            closed.Stop();
            string unreachable = Run(ConnectionString(closedPort));
            Assert.Contains("Failed to validate database", unreachable);
            Assert.Contains("Data exchange failed!", unreachable);
            // Joining all three logs checks in one assertion that none of the failed runs reached
            // DoDataExchange.
            Assert.DoesNotContain("Database plug-in exchanged.", oracle + noConnection + unreachable);
        }

        [Fact]
        public void CommandLineArgumentCastsToTheDefaultsType()
        {
            string[] arguments = { "/b:true", "/i:42", "/f:2.5", "/s:text", "/bad:maybe" };

            // Value takes the type of the default, so "/f:2.5" with a double default of 1.0 yields
            // 2.5 as a float, as the assertion expects.
            Assert.Equal(true, new CommandLineArgument("/b", true, false, arguments).Value);
            Assert.Equal(42, new CommandLineArgument("/i", true, 0, arguments).Value);
            Assert.Equal(2.5f, new CommandLineArgument("/f", true, 1.0, arguments).Value);
            Assert.Equal("text", new CommandLineArgument("/s", true, string.Empty, arguments).Value);

            // "maybe" cannot be read as an int, so InvalidInput is set, IsMissing stays false and
            // Value falls back to the default 7.
            CommandLineArgument invalid = new CommandLineArgument("/bad", true, 7, arguments);
            Assert.True(invalid.InvalidInput);
            Assert.False(invalid.IsMissing);
            Assert.Equal(7, invalid.Value);

            // A key that is absent from the array sets IsMissing, returns the default 1.5 as a
            // float and leaves InputValue empty.
            CommandLineArgument missing = new CommandLineArgument("/none", true, 1.5, arguments);
            Assert.True(missing.IsMissing);
            Assert.Equal(1.5f, missing.Value);
            Assert.Equal(string.Empty, missing.InputValue);
        }

        [Fact]
        public void SchemaDescriptionWritesItsTablesToXML()
        {
            DatabaseSchemaTable table = new DatabaseSchemaTable { PrimaryKeyColumnName = "ID" };
            table.ColumnDataTypes["ID"] = DatabaseSchemaDataType.Int32;
            table.ColumnDataTypes["Label"] = DatabaseSchemaDataType.String;
            table.ForeignKeys["FK_Scenario"] = new DatabaseSchemaForeignKey { ColumnName = "ScenarioID", ReferenceTableName = "Scenario" };
            DatabaseSchemaDescription schema = new DatabaseSchemaDescription { SchemaName = "Results", SchemaVersion = "3" };
            schema.Tables["Element"] = table;

            string xml = schema.ToXML();

            Assert.StartsWith("<DatabaseSchemaDescription", xml);
            // Each fragment is matched as text between tags, so the test checks that every name,
            // type and key value is written as element content, but not their order or nesting.
            foreach (string part in new[] { ">Results<", ">3<", ">Element<", ">ID<", ">Int32<", ">Label<", ">String<", ">ScenarioID<", ">Scenario<", ">FK_Scenario<" })
            {
                Assert.Contains(part, xml);
            }
        }
    }
}
