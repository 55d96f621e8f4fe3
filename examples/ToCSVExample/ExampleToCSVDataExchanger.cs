/*
 * The README's example plug-in: exports a source file of "elementId,timeInSeconds,value" lines to a
 * CSV file, with the settings file given by /g:.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.DataIntegration.ToCSV;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration.Examples
{
    /// <summary>
    /// Reads the whole source file and writes one CSV row for each line with at least three
    /// comma-separated fields, taking labels, flags and the time-stamp format from the context that
    /// NewToCSVDataExchangeContext builds.
    /// </summary>
    public class ExampleToCSVDataExchanger : FileToCSVDataExchangerBase
    {
        protected override object NewToCSVDataExchangeContext(ActionLogger logger, IConfigurationReader configurationReader)
        {
            return new ExampleToCSVDataExchangeContext(logger, configurationReader);
        }

        public override bool DoDataExchange(object dataExchangeContext)
        {
            // Throws InvalidCastException if the object passed in is not an
            // ExampleToCSVDataExchangeContext.
            ExampleToCSVDataExchangeContext context = (ExampleToCSVDataExchangeContext)dataExchangeContext;
            if (!OpenStreamWriter(context))
            {
                return false;
            }
            Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_WritingToCSVFile", GetDataExchangeDestinationAsFilePath(context).GetFullPath()]);

            // Skipped when appending, so an existing file keeps its single header at the top
            // instead of gaining another one partway down.
            if (context.EnableColumnHeaders && !IsAppending)
            {
                string header = context.ElementIDColumnLabel + COMMA + context.TimeStampColumnLabel + COMMA + context.ValueColumnLabel;
                StreamWriter.WriteLine(context.EnableUnitColumn ? header + COMMA + context.UnitColumnLabel : header);
            }

            int linesWritten = 0;
            foreach (string line in File.ReadAllLines(GetDataExchangeSourceAsFilePath(context).GetFullPath()))
            {
                string[] fields = line.Split(',');
                // Lines with fewer than three fields, such as blank ones, are skipped and not
                // counted; any fields after the third are dropped.
                if (fields.Length < 3)
                {
                    continue;
                }
                // The seconds are parsed with the invariant culture and then reformatted, so with
                // a format of F3 the field " 12.5 " becomes 12.500; text that is not a number
                // throws FormatException.
                string timeStamp = double.Parse(fields[1], CultureInfo.InvariantCulture).ToString(context.TimeStampFormatString, CultureInfo.InvariantCulture);
                // Only the first and third fields are trimmed. For example, "A7 , 12.5 , 3.2"
                // becomes A7, 12.500 and 3.2 joined by COMMA under that format.
                string row = fields[0].Trim() + COMMA + timeStamp + COMMA + fields[2].Trim();
                StreamWriter.WriteLine(context.EnableUnitColumn ? row + COMMA + context.UnitLabel : row);
                linesWritten++;
            }
            CloseStreamWriter();

            // The count leaves out the header and every skipped line.
            Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_LinesWritten", linesWritten]);
            return true;
        }

        public override string SourceFileInvalidPathMessageKey { get { return "The source file path ({0}) is not valid."; } }

        public override string SourceFileMissingPathMessageKey { get { return "The source file ({0}) was not found."; } }

        public override string DataExchangerTitle { get { return "Example to CSV"; } }

        public override Version DataExchangerVersion { get { return new Version(1, 0, 0, 0); } }

        public override string DataExchangerCopyright { get { return "Example plug-in, free to copy"; } }
    }

    /// <summary>
    /// Adds no settings of its own, so every property that DoDataExchange reads comes from the base
    /// context built from the configuration reader.
    /// </summary>
    public class ExampleToCSVDataExchangeContext : DatabaseFileToCSVDataExchangeContextBase
    {
        public ExampleToCSVDataExchangeContext(ActionLogger logger, IConfigurationReader configurationReader)
            : base(logger, configurationReader)
        {
        }
    }
}
