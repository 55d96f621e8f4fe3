/*
 * Tests the results-exchange base classes from Syrofen.DataIntegration.Support and
 * SupportLibrary's helpers. ResultsContext reads its settings from a settings file through
 * SettingsFileReader, and ResultsItem and ResultsAllItems supply values, which the base classes
 * only ask for inside the time window. ResultsPlugin drives the same classes through the driver
 * and logs what it gets, so the log can be checked against hand-worked numbers. Each test class
 * instance writes its own results file of "element,time,value" lines into a fresh folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Syrofen.DataIntegration.Support;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;
using Xunit;

namespace Syrofen.DataIntegration.Tests
{
    public class ResultsContext : SimulationResultsDataExchangeContextBase
    {
        public ResultsContext(ActionLogger logger, IConfigurationReader configurationReader) : base(logger, configurationReader)
        {
        }

        /// <summary>
        /// No destination is needed for these tests.
        /// </summary>
        public override object DataExchangeDestination { get { return null; } }
    }

    /// <summary>
    /// Reads one element's values from a results file of "element,time,value" lines.
    /// </summary>
    public class ResultsItem : SimulationResultsDataExchangeItemBase
    {
        /// <summary>
        /// Counts the calls that reach GetValueForTimeImpl, so tests can show the base class
        /// skipped reading outside the time window.
        /// </summary>
        public int Reads;

        public ResultsItem(ActionLogger logger, string element, SimulationResultsDataExchangeContextBase context)
            : base(logger, element, context)
        {
        }

        protected override double GetValueForTimeImpl(int timeInSeconds)
        {
            Reads++;
            // The source is the FilePath built from the "Results File Name" setting, as
            // SettingsHaveTheirDefaults checks.
            string path = ((FilePath)DataExchangeContext.DataExchangeSource).Path;
            // Rereads the whole file on every call, and the first line matching both element and
            // exact time wins. For example, element "101" at 4000 gives 2.5.
            foreach (string[] fields in File.ReadAllLines(path).Select(line => line.Split(',')))
            {
                if (fields[0] == (string)ElementIdentifier && int.Parse(fields[1]) == timeInSeconds)
                {
                    return double.Parse(fields[2], CultureInfo.InvariantCulture);
                }
            }
            // With no matching line the result is NaN. The base class then logs a warning such as
            // "Unable to read 101, using default (700)".
            return double.NaN;
        }
    }

    public class ResultsAllItems : SimulationResultsDataExchangeAllItemsBase
    {
        public int Reads;

        public ResultsAllItems(ActionLogger logger, SimulationResultsDataExchangeContextBase context) : base(logger, context)
        {
        }

        protected override double[] GetValuesForTimeImpl(int timeInSeconds)
        {
            Reads++;
            // Returns the asked time as its only value, so a test can see which time reached it.
            return new double[] { timeInSeconds };
        }
    }

    /// <summary>
    /// Logs its settings, then each element's value for the times asked with /times:, as "element@alignedTime=value".
    /// </summary>
    public class ResultsPlugin : DataExchangerBase
    {
        private int[] m_times;

        public override object NewDataExchangeContext(string[] arguments)
        {
            // /g: gives the settings file path and /times: a semicolon-separated list of seconds.
            // First throws if either argument is absent.
            string settings = arguments.First(argument => argument.StartsWith("/g:")).Substring(3);
            m_times = arguments.First(argument => argument.StartsWith("/times:")).Substring(7).Split(';').Select(int.Parse).ToArray();
            return new ResultsContext(Logger, new SettingsFileReader(Logger, new FilePath(settings)));
        }

        public override bool BeforeDoDataExchange(object dataExchangeContext)
        {
            // Checks the results file named in the settings before the exchange, with the two
            // format strings as messages for an invalid and a missing file.
            return ValidateSourcePath(GetDataExchangeSourceAsFilePath(dataExchangeContext), "Invalid results file ({0})", "No results file ({0})");
        }

        public override bool DoDataExchange(object dataExchangeContext)
        {
            ResultsContext context = (ResultsContext)dataExchangeContext;
            // Invariant formatting keeps numbers and booleans independent of the machine's
            // culture, matching the exact text the test expects.
            Logger.WriteMessage(OutputLevel.Important, FormattableString.Invariant(
                $"Settings {context.MinimumTimeInSeconds} {context.MaximumTimeInSeconds} {context.AlignmentIncrementInSeconds} {context.EnableTimeAlignment} {context.EnableBatch} {context.TimeOption}|{context.FieldName}|{context.ExchangePrecision} {context.UnitConversionFactor}"));
            ResultsItem item = new ResultsItem(Logger, "101", context);
            foreach (int time in m_times)
            {
                // With window 500–5000, factor 10 and precision 1: time 600 reads 1.234, times 10
                // is 12.34, rounded gives 12.3. Time 4000 gives 25. Time 90000 is outside the
                // window and stays NaN.
                double value = Math.Round(item.GetValueForTime(time, true) * context.UnitConversionFactor, context.ExchangePrecision);
                // Alignment here uses increment 900 from start ticks 0. 600 goes to 900, 4000
                // (4.44 increments) goes to 3600, and 90000 (exactly 100 increments) stays 90000.
                Logger.WriteMessage(OutputLevel.Important, FormattableString.Invariant($"101@{item.GetAlignedTimeInSeconds(time, 0)}={value}"));
            }
            return true;
        }

        public override string DataExchangerTitle { get { return "Results"; } }

        public override Version DataExchangerVersion { get { return new Version(1, 0, 0, 0); } }

        public override string DataExchangerCopyright { get { return string.Empty; } }
    }

    public class ResultsTests
    {
        private readonly string m_folder = Driver.NewFolder();

        public ResultsTests()
        {
            // Runs DataIntegrationDriver's static constructor, so whatever it sets up is in place
            // before these tests build contexts and items without a driver.
            RuntimeHelpers.RunClassConstructor(typeof(DataIntegrationDriver).TypeHandle);
            // Element 101 has values at 600, 4000 and 90000 seconds.
            File.WriteAllLines(Results, new[] { "101,600,1.234", "101,4000,2.5", "101,90000,9" });
        }

        private string Results { get { return Path.Combine(m_folder, "results.txt"); } }

        private string Settings(params string[] lines)
        {
            string settings = Path.Combine(m_folder, "settings.ini");
            // The results file line always comes first, and each test's extra settings follow it.
            File.WriteAllLines(settings, new[] { "Results File Name=" + Results }.Concat(lines));
            return settings;
        }

        private ResultsContext Context(params string[] lines)
        {
            // Null loggers: the context and the reader are built without logging.
            return new ResultsContext(null, new SettingsFileReader(null, new FilePath(Settings(lines))));
        }

        [Fact]
        public void ResultsPluginReadsTheSettingsAndValuesThroughTheDriver()
        {
            string log = Driver.Run("/d:" + Driver.PluginAssembly, "/p2:" + typeof(ResultsPlugin).FullName, "/times:600;4000;90000",
                "/g:" + Settings("Earliest Time (s)=500", "Latest Time (s)=5000", "Seconds=900", "Enable Time Alignment=true",
                    "Enable Batch Database Insertions=true", "Time Option=Export All", "Field Name=Flow", "Exchange Precision=1", "Unit Conversion Factor=10"));

            Assert.Contains("Settings 500 5000 900 True True Export All|Flow|1 10", log);
            Assert.Contains("101@900=12.3", log);
            Assert.Contains("101@3600=25", log);
            Assert.Contains("101@90000=NaN", log);
            Assert.Contains("Data exchange completed successfully.", log);
        }

        [Fact]
        public void SettingsHaveTheirDefaults()
        {
            ResultsContext context = Context();

            Assert.Equal(Results, ((FilePath)context.DataExchangeSource).Path);
            // The defaults are 0 to 86400 seconds, a 3600-second alignment increment, alignment
            // and batch off, "Time Steps", an empty field name, precision 2 and factor 1.0.
            Assert.Equal(new object[] { 0, 86400, 3600, false, false, "Time Steps", string.Empty, 2, 1.0 },
                new object[] { context.MinimumTimeInSeconds, context.MaximumTimeInSeconds, context.AlignmentIncrementInSeconds, context.EnableTimeAlignment,
                    context.EnableBatch, context.TimeOption, context.FieldName, context.ExchangePrecision, context.UnitConversionFactor });
        }

        [Fact]
        public void ItemsReadOnlyInsideTheTimeWindowAndReportWhatTheyCannotRead()
        {
            RecordingLogger recordingLogger = new RecordingLogger();
            ActionLogger logger = new ActionLogger();
            logger.InitializeLogger(recordingLogger, OutputLevel.Warning);
            ResultsContext context = Context("Earliest Time (s)=500", "Latest Time (s)=5000");
            ResultsItem item = new ResultsItem(logger, "101", context);
            ResultsAllItems allItems = new ResultsAllItems(logger, context);

            // With the window check on, 90000 is past 5000 and 400 is before 500, so both give NaN
            // without reading anything, and Reads stays 0.
            Assert.True(double.IsNaN(item.GetValueForTime(90000, true)));
            Assert.True(double.IsNaN(item.GetValueForTime(400, true)));
            Assert.True(double.IsNaN(allItems.GetValuesForTime(90000, true)[0]));
            Assert.Equal(0, item.Reads + allItems.Reads);

            // Passing false skips the window check, so 90000 is read from the file.
            Assert.Equal(9, item.GetValueForTime(90000, false));
            Assert.Equal(new double[] { 90000 }, allItems.GetValuesForTime(90000, false));
            Assert.Equal(2.5, item.GetValueForTime(4000, true));
            // Values that were found give no warnings at Warning level.
            Assert.Empty(recordingLogger.Messages);

            // 700 lies inside the window but has no line in the file, so the result is NaN and
            // exactly one warning is logged.
            Assert.True(double.IsNaN(item.GetValueForTime(700, true)));
            Assert.Equal("Warning Unable to read 101, using default (700)", Assert.Single(recordingLogger.Messages));
        }

        [Fact]
        public void TimeAlignmentMovesToTheNearestIncrementOnlyWhenEnabled()
        {
            long midnight = new DateTime(2026, 1, 1).Ticks;
            ResultsContext aligned = Context("Enable Time Alignment=true", "Seconds=900");

            // 1349 / 900 = 1.499 rounds down to 900, while 1350 is exactly 1.5 increments and goes
            // up to 1800.
            Assert.Equal(900, new ResultsItem(null, "101", aligned).GetAlignedTimeInSeconds(1349, midnight));
            Assert.Equal(1800, new ResultsAllItems(null, aligned).GetAlignedTimeInSeconds(1350, midnight));
            // Alignment is taken on the clock from the start time. Starting at 00:05 adds 300 s,
            // so 1000 s becomes 1300 s after midnight, nearest 900, and then minus 300 gives 600.
            Assert.Equal(600, new ResultsItem(null, "101", aligned).GetAlignedTimeInSeconds(1000, midnight + TimeSpan.TicksPerMinute * 5));
            // With alignment off, the time passes through unchanged for both kinds.
            Assert.Equal(1349, new ResultsItem(null, "101", Context("Seconds=900")).GetAlignedTimeInSeconds(1349, midnight));
            Assert.Equal(1349, new ResultsAllItems(null, Context("Seconds=900")).GetAlignedTimeInSeconds(1349, midnight));
        }

        [Fact]
        public void SupportLibraryRules()
        {
            // Option names are matched regardless of case, and an unrecognised name gives Unknown.
            Assert.Equal(DataExchangeTimeOption.Default, SupportLibrary.GetDataExchangeTimeOption("time steps"));
            Assert.Equal(DataExchangeTimeOption.FirstTime, SupportLibrary.GetDataExchangeTimeOption("FIRST TIME"));
            Assert.Equal(DataExchangeTimeOption.LastTime, SupportLibrary.GetDataExchangeTimeOption("Last Time"));
            Assert.Equal(DataExchangeTimeOption.AllTimes, SupportLibrary.GetDataExchangeTimeOption("export all"));
            Assert.Equal(DataExchangeTimeOption.Unknown, SupportLibrary.GetDataExchangeTimeOption("Every Hour"));

            // Only IDs less than the limit survive, in input order: 10 itself and 12 are dropped.
            Assert.Equal(new[] { 3, 9 }, SupportLibrary.StringIDArrayToIntList(new[] { "3", "10", "9", "12" }, 10));
            Assert.Equal(new[] { 1, 2, 3 }, SupportLibrary.CombineIntLists(new[] { 1, 2 }, new List<int> { 3 }));
            // 3630 s is 1 h 0 min 30 s after the start ticks, formatted with the given pattern.
            Assert.Equal("2026-01-01 01:00:30", SupportLibrary.GetOffsetTimeStampFromTimeInSeconds(3630, new DateTime(2026, 1, 1).Ticks, "yyyy-MM-dd HH:mm:ss"));
        }
    }
}
