/*
 * Tests the host-side constructor of DataIntegrationDriver. It receives a domain data set, the
 * plug-in's assembly, namespace and class names, a company and product name, and a logging level,
 * rather than command-line arguments. InProcessPlugin stores what the driver hands it in static
 * fields so the test can check them after the run. StartAsHost runs the driver, reads the log from
 * the per-user application data folder, and then deletes that folder.
 */
using System;
using System.IO;
using System.Reflection;
using Syrofen.Domain;
using Xunit;

namespace Syrofen.DataIntegration.Tests
{
    public class HostDataSet : IDomainDataSet
    {
    }

    public class InProcessPlugin : MarkerPlugin, IInProcessPluginDataExchanger
    {
        /// <summary>
        /// Static because the driver creates the plug-in instance itself, so the test can only
        /// reach these values this way. Both values carry over from one test to the next.
        /// </summary>
        public static IDomainDataSet ReceivedDataSet;

        public static string[] ReceivedArguments;

        public void SetDomainDataSet(IDomainDataSet domainDataSet)
        {
            ReceivedDataSet = domainDataSet;
        }

        public override object NewDataExchangeContext(string[] arguments)
        {
            // Fails the run unless SetDomainDataSet was called before NewDataExchangeContext.
            Assert.NotNull(ReceivedDataSet);
            ReceivedArguments = arguments;
            return base.NewDataExchangeContext(arguments);
        }
    }

    public class InProcessTests
    {
        /// <summary>
        /// A unique company name per test instance, so each run gets its own log folder that can be
        /// deleted without touching others.
        /// </summary>
        private readonly string m_company = "hdi-tests-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Starts the driver as a host does and gives back the text of the log it writes, or null when there is none.
        /// </summary>
        private string StartAsHost(IDomainDataSet dataSet, int loggingLevel)
        {
            Driver.Start(new DataIntegrationDriver(dataSet, "Syrofen.DataIntegration.Tests", typeof(InProcessPlugin).Namespace,
                typeof(InProcessPlugin).Name, m_company, "Driver", loggingLevel));

            string companyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), m_company);
            // The expected log path is LocalApplicationData\<company>\Driver\<major version of the
            // entry assembly>\InProcessPlugin.log.
            string logFile = Path.Combine(companyFolder, "Driver", Assembly.GetEntryAssembly().GetName().Version.Major.ToString(), "InProcessPlugin.log");
            string log = File.Exists(logFile) ? File.ReadAllText(logFile) : null;
            if (Directory.Exists(companyFolder))
            {
                // Removed recursively after reading, so no per-user folders are left behind.
                Directory.Delete(companyFolder, true);
            }
            return log;
        }

        [Fact]
        public void HostHandsItsDataSetToThePluginAndGetsALogFile()
        {
            HostDataSet dataSet = new HostDataSet();

            string log = StartAsHost(dataSet, 4);

            Assert.Same(dataSet, InProcessPlugin.ReceivedDataSet);
            string appDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // The host passes exactly one argument: /INI: with the class name plus ".ini", located
            // in the entry assembly's folder.
            Assert.Equal(new[] { "/INI:" + Path.Combine(appDirectory, "InProcessPlugin.ini") }, InProcessPlugin.ReceivedArguments);
            Assert.Contains("Marker plug-in exchanged.", log);
            Assert.Contains("Data exchange completed successfully.", log);
            Assert.DoesNotContain("Output Delineation", log);
        }

        [Fact]
        public void LoggingLevelIsClampedToTheKnownLevels()
        {
            // Level 9 is above the known levels and still gives debug lines. Level -1 gives no log
            // file at all, so StartAsHost returns null.
            Assert.Contains("[DBG] Attempting to load data exchanger assembly", StartAsHost(new HostDataSet(), 9));
            Assert.Null(StartAsHost(new HostDataSet(), -1));
        }
    }
}
