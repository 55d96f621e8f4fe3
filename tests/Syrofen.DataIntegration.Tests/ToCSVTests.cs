/*
 * Runs the ExampleToCSVDataExchanger plug-in through the driver and checks the CSV file it writes
 * from a comma-separated source file. Each run writes a settings file naming the source and
 * export, followed by the test's own setting lines. The tests cover header and value formatting,
 * appending, column options, archiving of a previous export, and a missing source. Every test
 * instance uses its own temporary folder.
 */
using System.IO;
using Syrofen.DataIntegration.Examples;
using Xunit;

namespace Syrofen.DataIntegration.Tests
{
    public class ToCSVTests
    {
        private readonly string m_folder = Driver.NewFolder();

        private string Source { get { return Path.Combine(m_folder, "source.txt"); } }

        /// <summary>
        /// The "out" subfolder does not exist beforehand, so the first run expects the plug-in to
        /// create it.
        /// </summary>
        private string Export { get { return Path.Combine(m_folder, "out", "results.csv"); } }

        /// <summary>
        /// Runs the example plug-in with a settings file of the source, the export and the given lines.
        /// </summary>
        private string RunExport(params string[] settings)
        {
            string settingsFile = Path.Combine(m_folder, "settings.ini");
            // The source and export names always come first, and the test's settings are appended
            // after them.
            File.WriteAllLines(settingsFile, new[] { "Source File Name=" + Source, "Export File Name=" + Export });
            File.AppendAllLines(settingsFile, settings);
            return Driver.Run("/d:" + typeof(ExampleToCSVDataExchanger).Assembly.Location,
                "/p2:" + typeof(ExampleToCSVDataExchanger).FullName, "/g:" + settingsFile);
        }

        public ToCSVTests()
        {
            // Two rows for element 101, at 0 and 3600 seconds.
            File.WriteAllLines(Source, new[] { "101,0,12.5", "101,3600,13.25" });
        }

        [Fact]
        public void ExamplePluginExportsTheSourceToCSV()
        {
            string log = RunExport();

            // By default the file starts with a header row, and timestamps get three decimals
            // while values keep their text.
            Assert.Equal(new[] { "Element ID,TimeStamp (s),Value", "101,0.000,12.5", "101,3600.000,13.25" }, File.ReadAllLines(Export));
            Assert.Contains("Lines written to CSV file:<2>", log);
            Assert.Contains("Data exchange completed successfully.", log);
        }

        [Fact]
        public void AppendAddsRowsToAnExistingFileOnlyAndOtherwiseStartsAfresh()
        {
            RunExport("Enable Append=true");
            // The second append adds rows without a second header, giving five lines in all.
            RunExport("Enable Append=true");
            Assert.Equal(new[] { "Element ID,TimeStamp (s),Value", "101,0.000,12.5", "101,3600.000,13.25", "101,0.000,12.5", "101,3600.000,13.25" },
                File.ReadAllLines(Export));

            // Without append the file is rewritten: a header plus two rows.
            RunExport();
            Assert.Equal(3, File.ReadAllLines(Export).Length);
        }

        [Fact]
        public void ColumnOptionsShapeTheRows()
        {
            // "F0" prints times without decimals, and the unit column defaults to ft^3.
            RunExport("Enable Column Headers=false", "Enable Unit Column=true", "TimeStamp Format String=F0");

            Assert.Equal(new[] { "101,0,12.5,ft^3", "101,3600,13.25,ft^3" }, File.ReadAllLines(Export));

            // Renames the element and unit columns, and "CFS=m^3" changes the unit text that is
            // written.
            RunExport("Enable Unit Column=true", "Element ID Column=Id", "Unit Column=U", "CFS=m^3");
            Assert.Equal("Id,TimeStamp (s),Value,U", File.ReadAllLines(Export)[0]);
            Assert.Equal("101,0.000,12.5,m^3", File.ReadAllLines(Export)[1]);
        }

        [Fact]
        public void PreviousOutputIsArchivedOnlyWhenThereAndOfAnExtensionToArchive()
        {
            string archive = Path.Combine(m_folder, "archive");
            // The extension list is comma-separated with a space, and both entries must be
            // recognised.
            string[] archiving = { "Enable Archive Output=true", "Archive Directory=" + archive, "File Extensions To Archive=txt, csv" };

            string log = RunExport(archiving);
            // With no previous export nothing is archived, and the archive folder is not even
            // created.
            Assert.Contains("Previous output " + Export + " not found", log);
            Assert.False(Directory.Exists(archive));

            File.WriteAllText(Export, "previous");
            RunExport(archiving);
            // Searched recursively, since the copy may be placed in a subfolder. It keeps the name
            // results.csv.
            string[] archived = Directory.GetFiles(archive, "*", SearchOption.AllDirectories);
            Assert.Equal("previous", File.ReadAllText(Assert.Single(archived)));
            Assert.Equal("results.csv", Path.GetFileName(archived[0]));

            // "csv" is no longer listed, so the existing export is not archived and the archive
            // still holds one file.
            log = RunExport("Enable Archive Output=true", "Archive Directory=" + archive, "File Extensions To Archive=txt");
            Assert.Contains("Previous output file " + Export + " has an extension that is not included", log);
            Assert.Single(Directory.GetFiles(archive, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void MissingSourceStopsTheExchange()
        {
            File.Delete(Source);

            string log = RunExport();

            Assert.Contains("The source file (" + Source + ") was not found.", log);
            Assert.Contains("Data exchange failed!", log);
            // The exchange stops before any export file is written.
            Assert.False(File.Exists(Export));
        }
    }
}
