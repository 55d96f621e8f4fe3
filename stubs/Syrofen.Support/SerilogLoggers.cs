/*
 * Stand-in for the support library's Serilog loggers: a rolling log file and a Seq server, written
 * through Serilog's own File and Seq sinks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Serilog;
using Serilog.Events;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Library;

namespace Syrofen.Support.OOP.Logging
{
    public class SerilogRollingFileLogger : ILoggerImplementation
    {
        private readonly Serilog.Core.Logger m_logger;

        public SerilogRollingFileLogger(FilePath filePath, long fileSizeLimitBytes, bool overwrite)
        {
            if (StringLibrary.IsBlank(filePath.Path))
            {
                return;
            }
            if (overwrite && filePath.GetExists())
            {
                File.Delete(filePath.GetFullPath());
            }
            m_logger = new LoggerConfiguration().MinimumLevel.Verbose()
                .WriteTo.File(filePath.GetFullPath(), fileSizeLimitBytes: fileSizeLimitBytes, rollOnFileSizeLimit: true,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:l}{NewLine}")
                .CreateLogger();
        }

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            if (m_logger != null)
            {
                m_logger.Write(SerilogLevel.Of(outputLevel), "{Message:l}", message);
            }
        }

        public void Close()
        {
            if (m_logger != null)
            {
                m_logger.Dispose();
            }
        }
    }

    public class SerilogSEQLogger : IConfigurableLoggerImplementation
    {
        private readonly Serilog.Core.Logger m_logger;
        private readonly List<KeyValuePair<string, object>> m_staticProperties = new List<KeyValuePair<string, object>>();
        private PropertyFlags m_dynamicProperties = PropertyFlags.None;

        public SerilogSEQLogger(string url, string apiKey)
        {
            m_logger = new LoggerConfiguration().MinimumLevel.Verbose()
                .WriteTo.Seq(url, apiKey: StringLibrary.IsBlank(apiKey) ? null : apiKey)
                .CreateLogger();
        }

        public void AddStaticProperty(string name, object value)
        {
            m_staticProperties.Add(new KeyValuePair<string, object>(name, value));
        }

        public void SetDynamicProperties(PropertyFlags propertyFlags)
        {
            if ((propertyFlags & ~PropertyFlags.DateTimeUtcNow) != 0)
            {
                throw new ArgumentOutOfRangeException(nameof(propertyFlags));
            }
            m_dynamicProperties = propertyFlags;
        }

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            ILogger logger = m_logger;
            foreach (KeyValuePair<string, object> property in m_staticProperties)
            {
                logger = logger.ForContext(property.Key, property.Value);
            }
            if ((m_dynamicProperties & PropertyFlags.DateTimeUtcNow) != 0)
            {
                logger = logger.ForContext(nameof(PropertyFlags.DateTimeUtcNow), DateTime.UtcNow);
            }
            logger.Write(SerilogLevel.Of(outputLevel), "{Message:l}", message);
        }

        public void Close()
        {
            m_logger.Dispose();
        }
    }

    internal static class SerilogLevel
    {
        public static LogEventLevel Of(OutputLevel outputLevel)
        {
            switch (outputLevel)
            {
                case OutputLevel.Critical: return LogEventLevel.Error;
                case OutputLevel.Warning: return LogEventLevel.Warning;
                case OutputLevel.Important:
                case OutputLevel.Verbose: return LogEventLevel.Information;
                case OutputLevel.Debug: return LogEventLevel.Debug;
                default: return LogEventLevel.Verbose;
            }
        }
    }
}
