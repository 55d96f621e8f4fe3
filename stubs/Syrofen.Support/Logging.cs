/*
 * Stand-in for the support library's logging: an ActionLogger that filters messages by level and
 * hands them to a logger implementation (console, several at once, or the Serilog ones beside this file).
 */
using System;
using System.Linq;

namespace Syrofen.Support.OOP.Logging
{
    public enum OutputLevel
    {
        Off = 0,
        Critical = 1,
        Error = Critical,
        Warning = 2,
        Important = 3,
        Normal = Important,
        Verbose = 4,
        Debug = 5,
        Trace = 6,
    }

    [Flags]
    public enum PropertyFlags
    {
        None = 0,
        DateTimeUtcNow = 1,
    }

    public enum WriteMessagePreferenceFlags
    {
        None = 0,
    }

    public interface ILoggerImplementation
    {
        void WriteMessage(OutputLevel outputLevel, string message);

        void Close();
    }

    public interface IConfigurableLoggerImplementation : ILoggerImplementation
    {
        void AddStaticProperty(string name, object value);

        void SetDynamicProperties(PropertyFlags propertyFlags);
    }

    public class ActionLogger
    {
        private ILoggerImplementation m_loggerImplementation;
        private OutputLevel m_outputLevel = OutputLevel.Off;

        public void InitializeLogger(ILoggerImplementation loggerImplementation, OutputLevel outputLevel)
        {
            m_loggerImplementation = loggerImplementation;
            m_outputLevel = loggerImplementation == null ? OutputLevel.Off : outputLevel;
        }

        public bool OutputLevelHigherThanOrEqualTo(OutputLevel outputLevel)
        {
            return m_outputLevel != OutputLevel.Off && m_outputLevel >= outputLevel;
        }

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            WriteMessage(outputLevel, message, WriteMessagePreferenceFlags.None);
        }

        public void WriteMessage(OutputLevel outputLevel, string message, WriteMessagePreferenceFlags preferenceFlags)
        {
            if (outputLevel != OutputLevel.Off && OutputLevelHigherThanOrEqualTo(outputLevel))
            {
                m_loggerImplementation.WriteMessage(outputLevel, message);
            }
        }

        public void WriteException(Exception exception, bool includeStackTrace)
        {
            WriteMessage(OutputLevel.Warning, includeStackTrace ? exception.ToString() : exception.GetType().Name + ": " + exception.Message);
        }

        public void Close()
        {
            if (m_loggerImplementation != null)
            {
                m_loggerImplementation.Close();
            }
        }
    }

    public class ConsoleLogger : ILoggerImplementation
    {
        private readonly bool m_includeOutputLevel;
        private readonly bool m_warningsToStandardError;
        private PropertyFlags m_dynamicProperties = PropertyFlags.None;

        public ConsoleLogger(bool includeOutputLevel, bool warningsToStandardError)
        {
            m_includeOutputLevel = includeOutputLevel;
            m_warningsToStandardError = warningsToStandardError;
        }

        public void SetDynamicProperties(PropertyFlags propertyFlags)
        {
            m_dynamicProperties = propertyFlags;
        }

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            string line = message;
            if (m_includeOutputLevel)
            {
                line = "[" + outputLevel + "] " + line;
            }
            if ((m_dynamicProperties & PropertyFlags.DateTimeUtcNow) != 0)
            {
                line = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line;
            }
            (m_warningsToStandardError && outputLevel <= OutputLevel.Warning ? Console.Error : Console.Out).WriteLine(line);
        }

        public void Close()
        {
            Console.Out.Flush();
        }
    }

    public class MultipleOutputLogger : ILoggerImplementation
    {
        private readonly ILoggerImplementation[] m_loggerImplementations;

        public MultipleOutputLogger(ILoggerImplementation[] loggerImplementations)
        {
            m_loggerImplementations = loggerImplementations.Where(loggerImplementation => loggerImplementation != null).ToArray();
        }

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            foreach (ILoggerImplementation loggerImplementation in m_loggerImplementations)
            {
                loggerImplementation.WriteMessage(outputLevel, message);
            }
        }

        public void Close()
        {
            foreach (ILoggerImplementation loggerImplementation in m_loggerImplementations)
            {
                loggerImplementation.Close();
            }
        }
    }
}
