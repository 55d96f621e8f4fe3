/*
 * Stand-in for the support library's configuration: a settings file of Name=Value lines, and the
 * base class that reads typed settings through it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Configuration
{
    public interface IConfigurationReader
    {
        string ReadString(string key, string defaultValue);

        bool ReadBoolean(string key, bool defaultValue);

        int ReadInt32(string key, int defaultValue);

        double ReadRealNumber(string key, double defaultValue);
    }

    public class SettingsFileReader : IConfigurationReader
    {
        private readonly ActionLogger m_logger;
        private readonly Dictionary<string, string> m_settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public SettingsFileReader(ActionLogger logger, FilePath settingsFile)
        {
            m_logger = logger;
            if (!settingsFile.GetExists())
            {
                return;
            }
            foreach (string line in File.ReadAllLines(settingsFile.GetFullPath()))
            {
                string setting = line.Trim();
                int separator = setting.IndexOf('=');
                if (setting.StartsWith(";") || setting.StartsWith("#") || setting.StartsWith("[") || separator <= 0)
                {
                    continue;
                }
                m_settings[setting.Substring(0, separator).Trim()] = setting.Substring(separator + 1).Trim();
            }
        }

        public string ReadString(string key, string defaultValue)
        {
            string value;
            return m_settings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool ReadBoolean(string key, bool defaultValue)
        {
            bool value;
            string text = ReadString(key, null);
            if (text == null)
            {
                return defaultValue;
            }
            if (bool.TryParse(text, out value))
            {
                return value;
            }
            if (m_logger != null)
            {
                m_logger.WriteMessage(OutputLevel.Warning, TextManager.Current["hdi_LogMessage_InvalidBoolean", key, text, defaultValue]);
            }
            return defaultValue;
        }

        public int ReadInt32(string key, int defaultValue)
        {
            int value;
            return int.TryParse(ReadString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public double ReadRealNumber(string key, double defaultValue)
        {
            double value;
            return double.TryParse(ReadString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }

    public abstract class ConfigurationSettingsBase
    {
        protected ConfigurationSettingsBase(ActionLogger logger, IConfigurationReader configurationReader)
        {
            ConfigurationReader = configurationReader;
        }

        protected IConfigurationReader ConfigurationReader { get; private set; }

        protected FilePath ReadFilePath(string key, string defaultValue)
        {
            return new FilePath(ConfigurationReader.ReadString(key, defaultValue));
        }

        protected int ReadIntegerValueGreaterThanZero(string key, int defaultValue)
        {
            int value = ConfigurationReader.ReadInt32(key, defaultValue);
            return value > 0 ? value : defaultValue;
        }
    }
}
