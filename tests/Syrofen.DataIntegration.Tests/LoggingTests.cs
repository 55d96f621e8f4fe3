/*
 * Tests the driver's logging. They check how the /v: level filters the log file, when an existing
 * /lf: file is kept or started afresh, and which events reach a Seq server given by /sau: and
 * /sak:. They also cover a logger supplied through OnBeforeInstantiateActionLogger, and the
 * message for a file that is not an assembly. The Seq test stands up a local HttpListener on a
 * free port in place of the server and records every request it gets.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Syrofen.Support.OOP.Logging;
using Xunit;

namespace Syrofen.DataIntegration.Tests
{
    /// <summary>
    /// Stores each message as "&lt;level&gt; &lt;message&gt;", for example "Important Marker
    /// plug-in exchanged.". Closed records whether Close was called. ResultsTests uses it too.
    /// </summary>
    public class RecordingLogger : ILoggerImplementation
    {
        public List<string> Messages = new List<string>();

        public bool Closed;

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            Messages.Add(outputLevel + " " + message);
        }

        public void Close()
        {
            Closed = true;
        }
    }

    public class LoggingTests
    {
        private static readonly string Assembly = "/d:" + Driver.PluginAssembly;
        private static readonly string Marker = "/p2:" + typeof(MarkerPlugin).FullName;

        [Fact]
        public void LogFileHoldsTheRunsMessagesAtTheLevelGiven()
        {
            // Level 5 lets debug ([DBG]) lines into the file.
            string log = Driver.Run(Assembly, Marker, "/v:5");

            Assert.Contains("[DBG] Attempting to load data exchanger assembly (" + Driver.PluginAssembly + ")...", log);
            Assert.Contains("[DBG] Attempting to get data exchanger type (" + typeof(MarkerPlugin).FullName + ")...", log);
            Assert.Contains("[INF] Data exchange completed successfully.", log);
        }

        [Fact]
        public void LevelFiltersTheMessagesAndDebugStartsTheFileAfresh()
        {
            // Level 2 keeps warnings but drops informational lines.
            string warningsOnly = Driver.Run(Assembly, "/p2:No.Such.Class", "/v:2");
            Assert.Contains("[WRN] Failed to get data exchanger type (No.Such.Class)...", warningsOnly);
            Assert.DoesNotContain("[INF]", warningsOnly);

            // Level 0 writes no log file at all, so Run returns an empty string.
            Assert.Equal(string.Empty, Driver.Run(Assembly, Marker, "/v:0"));

            string logFile = Path.Combine(Driver.NewFolder(), "kept.log");
            File.WriteAllText(logFile, "earlier run\n");
            // At level 4 the existing file's text stays at the start, while at level 5 the earlier
            // text is gone.
            Assert.StartsWith("earlier run", Driver.RunWithLog(logFile, Assembly, Marker, "/v:4"));
            Assert.DoesNotContain("earlier run", Driver.RunWithLog(logFile, Assembly, Marker, "/v:5"));
        }

        [Fact]
        public void SeqEventsReachTheServerWithTheirContext()
        {
            // Binding to port 0 lets the operating system pick a free port. The listener is
            // stopped so HttpListener can take that port.
            TcpListener portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            ConcurrentQueue<string> received = new ConcurrentQueue<string>();
            // Answers each request with 201 and records its path, its X-Seq-ApiKey header and its
            // body as one string.
            Task serving = Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context = await server.GetContextAsync();
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    {
                        received.Enqueue(context.Request.Url.AbsolutePath + " " + context.Request.Headers["X-Seq-ApiKey"] + " " + reader.ReadToEnd());
                    }
                    context.Response.StatusCode = 201;
                    context.Response.Close();
                }
            });

            // /sau: gives the server URL, /sak: the API key, and /p5: a value expected as the
            // events' Context property. The assertions rely on the events having been posted by
            // the time Run returns and the server is stopped.
            Driver.Run(Assembly, Marker, "/sau:http://127.0.0.1:" + port, "/sak:secret", "/p5:Nightly");
            server.Stop();

            string events = string.Join("\n", received);
            // The first request must go to Serilog's Seq raw-events path and carry the key from
            // /sak:.
            Assert.StartsWith("/api/events/raw secret ", events);
            Assert.Contains("\"Message\":\"Data exchange completed successfully.\"", events);
            Assert.Contains("\"Context\":\"Nightly\"", events);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HostLoggerGetsTheMessagesAndIsClosedOnlyWhenAsked(bool shouldCloseLogger)
        {
            RecordingLogger hostLogger = new RecordingLogger();
            DataIntegrationDriver driver = new DataIntegrationDriver(new[] { Assembly, Marker, "/v:3" });
            // The handler swaps in the host's logger before the driver creates its own.
            // ShouldCloseLogger decides whether the driver calls Close on it at the end.
            driver.OnBeforeInstantiateActionLogger += (sender, e) =>
            {
                e.Logger = hostLogger;
                e.ShouldCloseLogger = shouldCloseLogger;
            };

            Driver.Start(driver);

            Assert.Contains("Important Marker plug-in exchanged.", hostLogger.Messages);
            // At level 3 no Verbose messages reach the host logger.
            Assert.DoesNotContain(hostLogger.Messages, message => message.StartsWith("Verbose"));
            Assert.Equal(shouldCloseLogger, hostLogger.Closed);
        }

        [Fact]
        public void AFileThatIsNoAssemblyIsReportedAsSuch()
        {
            string notAssembly = Path.Combine(Driver.NewFolder(), "plain.dll");
            File.WriteAllText(notAssembly, "not an assembly");

            string log = Driver.Run("/d:" + notAssembly, "/p2:A.B");

            // A .dll file holding plain text is reported by file name and path as not a valid
            // assembly.
            Assert.Contains("Failed to load the assembly plain.dll at:" + notAssembly + ". It is not a valid assembly.", log);
        }
    }
}
