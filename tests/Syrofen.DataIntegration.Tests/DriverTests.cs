/*
 * Tests that start DataIntegrationDriver from command-line style arguments, with /d: giving an
 * assembly path and /p2: the full name of a plug-in class in it, and then read the log file it
 * writes. The Driver helpers add a /lf: log file in a fresh temporary folder, require
 * ValidateArguments to pass, and then call DoDataExchange. The plug-in classes here all live in
 * this test assembly, so the driver loads the tests' own assembly. MarkerPlugin leaves a file and
 * a log line behind, which shows that its exchange really ran.
 */
using System;
using System.IO;
using Syrofen.DataIntegration;
using Syrofen.Support.OOP.Logging;
using Xunit;

namespace Syrofen.DataIntegration.Tests
{
    /// <summary>
    /// A plug-in that writes the file named by its /marker: argument when its exchange runs.
    /// </summary>
    public class MarkerPlugin : DataExchangerBase
    {
        /// <summary>
        /// The argument array itself becomes the exchange context, which is why DoDataExchange can
        /// cast it back to string[] and scan it for /marker:.
        /// </summary>
        public override object NewDataExchangeContext(string[] arguments)
        {
            return arguments;
        }

        /// <summary>
        /// Always true, so nothing is checked before the exchange.
        /// </summary>
        public override bool BeforeDoDataExchange(object dataExchangeContext)
        {
            return true;
        }

        public override bool DoDataExchange(object dataExchangeContext)
        {
            foreach (string argument in (string[])dataExchangeContext)
            {
                // Each /marker: argument names a file, for example "/marker:C:\t\marker.txt"
                // writes "ran" to C:\t\marker.txt. The first test reads that text back.
                if (argument.StartsWith("/marker:"))
                {
                    File.WriteAllText(argument.Substring("/marker:".Length), "ran");
                }
            }
            // Logger comes from DataExchangerBase. The tests look for this text in the driver's
            // log to prove the plug-in's output goes there.
            Logger.WriteMessage(OutputLevel.Important, "Marker plug-in exchanged.");
            return true;
        }

        public override string DataExchangerTitle { get { return "Marker"; } }

        /// <summary>
        /// A full four-part version. TwoPartVersionPlugin replaces it with 1.2, whose Build and
        /// Revision are -1 in .NET, to show that a run still completes with such a version.
        /// </summary>
        public override Version DataExchangerVersion { get { return new Version(1, 2, 3, 4); } }

        public override string DataExchangerCopyright { get { return "Marker copyright"; } }
    }

    /// <summary>
    /// Lies in the plug-in assembly but does not derive from DataExchangerBase. The test expects
    /// "Failed to get a new instance of IPluginDataExchanger" and no exchange.
    /// </summary>
    public class NotAPlugin
    {
    }

    public class TwoPartVersionPlugin : MarkerPlugin
    {
        public override Version DataExchangerVersion { get { return new Version(1, 2); } }
    }

    public class NoDefaultConstructorPlugin : MarkerPlugin
    {
        /// <summary>
        /// The only constructor takes an argument, so the type cannot be created without one. The
        /// test expects "Failed to instantiate data exchanger" with this type's name.
        /// </summary>
        public NoDefaultConstructorPlugin(string name)
        {
        }
    }

    public static class Driver
    {
        public static string PluginAssembly { get { return typeof(MarkerPlugin).Assembly.Location; } }

        public static string NewFolder()
        {
            // A new GUID-named folder under the temp path for each call ("N" leaves out the
            // dashes), so logs and marker files from different runs never collide. The folders are
            // not removed afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "hdi-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Starts the driver as Program.Main does, with a log file, and gives back the log's text.
        /// </summary>
        public static string Run(params string[] arguments)
        {
            return RunWithLog(Path.Combine(NewFolder(), "driver.log"), arguments);
        }

        public static string RunWithLog(string logFile, params string[] arguments)
        {
            // Copies the caller's arguments into an array one longer and puts /lf: last. For
            // example, ("/d:a.dll", "/p2:A.B") becomes ("/d:a.dll", "/p2:A.B",
            // "/lf:…\driver.log").
            string[] withLog = new string[arguments.Length + 1];
            arguments.CopyTo(withLog, 0);
            withLog[arguments.Length] = "/lf:" + logFile;

            Start(new DataIntegrationDriver(withLog));
            // Empty when the driver wrote no log, as at /v:0 in LoggingTests.
            return File.Exists(logFile) ? File.ReadAllText(logFile) : string.Empty;
        }

        public static void Start(DataIntegrationDriver driver)
        {
            string message;
            bool shouldDisplayHelp;
            // Validation must succeed before the exchange is started. If it fails, the driver's
            // message becomes the assertion's message. shouldDisplayHelp is not looked at.
            Assert.True(driver.ValidateArguments(out message, out shouldDisplayHelp), message);
            driver.DoDataExchange();
        }
    }

    public class DriverTests
    {
        [Fact]
        public void CommandLineStartLoadsThePluginAndRunsItsExchange()
        {
            string marker = Path.Combine(Driver.NewFolder(), "marker.txt");

            string log = Driver.Run("/d:" + Driver.PluginAssembly, "/p2:" + typeof(MarkerPlugin).FullName, "/marker:" + marker);

            Assert.Equal("ran", File.ReadAllText(marker));
            Assert.Contains("Marker plug-in exchanged.", log);
            Assert.Contains("Data exchange completed successfully.", log);

            // Reuses the same marker file. Only the log is checked here, to show a two-part
            // version does not stop the run.
            string twoPartVersion = Driver.Run("/d:" + Driver.PluginAssembly, "/p2:" + typeof(TwoPartVersionPlugin).FullName, "/marker:" + marker);
            Assert.Contains("Data exchange completed successfully.", twoPartVersion);
        }

        /// <summary>
        /// Each row gives arguments that must be refused and a piece of text the message must name:
        /// no /d, no /p2, an empty /p2, and a /v level that is not a number.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "/d")]
        [InlineData(new[] { "/d:x.dll" }, "/p2")]
        [InlineData(new[] { "/d:x.dll", "/p2:" }, "/p2")]
        [InlineData(new[] { "/d:x.dll", "/p2:A.B", "/v:abc" }, "abc")]
        public void InvalidArgumentsAreRefusedWithAMessage(string[] arguments, string named)
        {
            string message;
            bool shouldDisplayHelp;

            Assert.False(new DataIntegrationDriver(arguments).ValidateArguments(out message, out shouldDisplayHelp));
            Assert.Contains(named, message);
        }

        [Fact]
        public void PluginsThatCannotBeLoadedStopTheRunWithTheirReason()
        {
            string missing = Path.Combine(Driver.NewFolder(), "missing.dll");
            Assert.Contains("Assembly (" + missing + ") was not found.", Driver.Run("/d:" + missing, "/p2:A.B"));

            string noClass = Driver.Run("/d:" + Driver.PluginAssembly, "/p2:No.Such.Class");
            Assert.Contains("Failed to get data exchanger type", noClass);
            // A type that cannot be found must end the run before the exchange is announced.
            Assert.DoesNotContain("Commencing data exchange", noClass);

            string notPlugin = Driver.Run("/d:" + Driver.PluginAssembly, "/p2:" + typeof(NotAPlugin).FullName);
            Assert.Contains("Failed to get a new instance of IPluginDataExchanger", notPlugin);
            Assert.DoesNotContain("Commencing data exchange", notPlugin);

            string noConstructor = Driver.Run("/d:" + Driver.PluginAssembly, "/p2:" + typeof(NoDefaultConstructorPlugin).FullName);
            Assert.Contains("Failed to instantiate data exchanger (" + typeof(NoDefaultConstructorPlugin).FullName + ")", noConstructor);
            Assert.DoesNotContain("Commencing data exchange", noConstructor);
        }
    }
}
