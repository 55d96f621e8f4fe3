/*
 * Reads the CSV export options from a configuration reader on demand: each property looks up its
 * setting the first time it is read and returns the cached value afterwards. The setting names and
 * the text defaults are both resolved through TextManager, so the actual keys and default labels
 * come from the text resources. String options use null as the not-yet-read marker. Boolean
 * options keep a separate initialized flag, because a bool cannot be null. Reads are logged only
 * when the object was built with a logger.
 */
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Logging;

namespace Syrofen.DataIntegration.ToCSV
{
    public class ToCSVOptions: IToCSVOptions
    {
 
        #region Private Fields

        /// <summary>
        /// A null value in these string fields means the setting has not been read yet.
        /// </summary>
        string m_timeStampFormatString = null;
        string m_elementIDColumnLabel = null;
        string m_timeStampColumnLabel = null;
        string m_valueColumnLabel = null;
        string m_unitColumnLabel = null;
        string m_fieldNameColumnLabel = null;
        string m_unitLabel = null;
        /// <summary>
        /// The boolean values are valid only once their matching Initialized flag is true.
        /// </summary>
        bool m_enableUnitColumn;
        bool m_enableFieldNameColumn;
        bool m_enableAppend;
        bool m_enableColumnHeaders;
        
        #endregion

        #region Construction

        /// <summary>
        /// Leaves Logger null, so no read is logged.
        /// </summary>
        public ToCSVOptions(IConfigurationReader configurationReader)
        {
            ConfigurationReader = configurationReader;
            InitializeFlags();
        }

        /// <summary>
        /// Chains to the other constructor first, so the flags are reset before the logger and
        /// level are stored; the logger is used only later, on the first property read.
        /// </summary>
        public ToCSVOptions(ActionLogger logger, OutputLevel outputLevel, IConfigurationReader configurationReader)
            : this(configurationReader)
        {
            Logger = logger;
            OutputLevel = outputLevel;          
        }

        /// <summary>
        /// The flags start false, so each boolean setting is read on its first access.
        /// </summary>
        void InitializeFlags()
        {
            EnableUnitColumnInitialized = false;
            EnableAppendInitialized = false;
            EnableColumnHeadersInitialized = false;
            EnableFieldNameColumnInitialized = false;
        }

        #endregion

        #region Options Properties

        /// <summary>
        /// On first access the setting is read with the default format text as the fallback and
        /// then cached; later calls return the cached string without touching the reader.
        /// </summary>
        public string TimeStampFormatString 
        { 
            get {
                if (m_timeStampFormatString == null)
                {
                    string kTimeStampFormatStringKey = TextManager.Current[ToCSVSettingsKeys.TimeStampFormatString];
                    m_timeStampFormatString = ConfigurationReader.ReadString(kTimeStampFormatStringKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultTimeStampFormatString]);
                    // The log line records the setting name with the value actually in use, the
                    // default included.
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kTimeStampFormatStringKey, m_timeStampFormatString]);
                    }
                }
                return m_timeStampFormatString;
            }
        }

        /// <summary>
        /// Follows the same pattern: one read with the default label text as the fallback, then the
        /// cached value.
        /// </summary>
        public string ElementIDColumnLabel
        {
            get
            {
                if (m_elementIDColumnLabel == null)
                {
                    string kElementIDColumnLabelKey = TextManager.Current[ToCSVSettingsKeys.ElementIDColumnLabel];
                    m_elementIDColumnLabel = ConfigurationReader.ReadString(kElementIDColumnLabelKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultElementIDColumnLabel]);
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kElementIDColumnLabelKey, m_elementIDColumnLabel]);
                    }
                }
                return m_elementIDColumnLabel;
            }
        }
     
        public string TimeStampColumnLabel
        {
            get
            {
                if (m_timeStampColumnLabel == null)
                {
                    string kTimeStampColumnLabelKey = TextManager.Current[ToCSVSettingsKeys.TimeStampColumnLabel];
                    m_timeStampColumnLabel = ConfigurationReader.ReadString(kTimeStampColumnLabelKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultTimeStampColumnLabel]);
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kTimeStampColumnLabelKey, m_timeStampColumnLabel]);
                    }
                }
                return m_timeStampColumnLabel;
            }
        }

        public string ValueColumnLabel
        {
            get
            {
                if (m_valueColumnLabel == null)
                {
                    string kValueColumnLabelKey = TextManager.Current[ToCSVSettingsKeys.ValueColumnLabel];
                    m_valueColumnLabel = ConfigurationReader.ReadString(kValueColumnLabelKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultValueColumnLabel]);
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kValueColumnLabelKey, m_valueColumnLabel]);
                    }
                }
                return m_valueColumnLabel;
            }
        }

        public string UnitColumnLabel
        {
            get
            {
                if (m_unitColumnLabel == null)
                {
                    string kUnitColumnLabelKey = TextManager.Current[ToCSVSettingsKeys.UnitColumnLabel];
                    m_unitColumnLabel = ConfigurationReader.ReadString(kUnitColumnLabelKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultUnitColumnLabel]);
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kUnitColumnLabelKey, m_unitColumnLabel]);
                    }
                }
                return m_unitColumnLabel;
            }
        }

        public string FieldNameColumnLabel
        {
            get
            {
                if (m_fieldNameColumnLabel == null)
                {
                    string kFieldNameColumnLabelKey = TextManager.Current[ToCSVSettingsKeys.FieldNameColumnLabel];
                    m_fieldNameColumnLabel = ConfigurationReader.ReadString(kFieldNameColumnLabelKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultFieldNameColumnLabel]);
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kFieldNameColumnLabelKey, m_fieldNameColumnLabel]);
                    }
                }
                return m_fieldNameColumnLabel;
            }
        }

        /// <summary>
        /// UnitLabel is a separate setting from UnitColumnLabel, with its own default text.
        /// </summary>
        public string UnitLabel
        {
            get
            {
                if (m_unitLabel == null)
                {
                    string kUnitLabelKey = TextManager.Current[ToCSVSettingsKeys.UnitLabel];
                    m_unitLabel = ConfigurationReader.ReadString(kUnitLabelKey, TextManager.Current[ToCSVDefaultValueSettingsKeys.DefaultUnitLabel]);
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kUnitLabelKey, m_unitLabel]);
                    }
                }
                return m_unitLabel;
            }
        }

        /// <summary>
        /// The setting defaults to false when absent, so the unit column is off unless the settings
        /// turn it on.
        /// </summary>
        public bool EnableUnitColumn
        {
            get
            {
                if (!EnableUnitColumnInitialized)
                {
                    string kEnableUnitColumnKey = TextManager.Current[ToCSVSettingsKeys.EnableUnitColumn];
                    m_enableUnitColumn = ConfigurationReader.ReadBoolean(kEnableUnitColumnKey, false);
                    // The flag is set right after the read, so even a false result is cached and
                    // the reader is not asked again.
                    EnableUnitColumnInitialized = true;
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kEnableUnitColumnKey, m_enableUnitColumn.ToString()]);
                    }
                }
                return m_enableUnitColumn;
            }
        }

        /// <summary>
        /// Also off by default; its key string equals the EnableFieldNameColumn key of
        /// DataExchangeContextSettingsKeys, so both resolve to the same setting name.
        /// </summary>
        public bool EnableFieldNameColumn
        {
            get
            {
                if (!EnableFieldNameColumnInitialized)
                {
                    string kEnableFieldNameColumnKey = TextManager.Current[ToCSVSettingsKeys.EnableFieldNameColumn];
                    m_enableFieldNameColumn = ConfigurationReader.ReadBoolean(kEnableFieldNameColumnKey, false);
                    EnableFieldNameColumnInitialized = true;
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kEnableFieldNameColumnKey, m_enableFieldNameColumn.ToString()]);
                    }
                }
                return m_enableFieldNameColumn;
            }
        }


        /// <summary>
        /// Defaults to false; OpenStreamWriter appends only when this is true and the output file
        /// already exists.
        /// </summary>
        public bool EnableAppend 
        {
            get
            {
                if (!EnableAppendInitialized)
                {
                    string kEnableAppendKey = TextManager.Current[ToCSVSettingsKeys.EnableAppend];
                    m_enableAppend = ConfigurationReader.ReadBoolean(kEnableAppendKey, false);
                    EnableAppendInitialized = true;
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kEnableAppendKey, m_enableAppend.ToString()]);
                    }
                }
                return m_enableAppend;
            }
         
        }

        /// <summary>
        /// Unlike the other flags, this one defaults to true, so headers are on unless the settings
        /// turn them off.
        /// </summary>
        public bool EnableColumnHeaders
        {
            get
            {
                if (!EnableColumnHeadersInitialized)
                {
                    string kEnableColumnHeadersKey = TextManager.Current[ToCSVSettingsKeys.EnableColumnHeaders];
                    m_enableColumnHeaders = ConfigurationReader.ReadBoolean(kEnableColumnHeadersKey, true);
                    EnableColumnHeadersInitialized = true;
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel, TextManager.Current[Support.LogMessageKeys.ReadConfigurationSetting, kEnableColumnHeadersKey, m_enableColumnHeaders.ToString()]);
                    }
                }
                return m_enableColumnHeaders;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Set once in the constructor; every option read depends on it.
        /// </summary>
        private IConfigurationReader ConfigurationReader { get; set; }
        private bool EnableUnitColumnInitialized { get; set; }
        private bool EnableFieldNameColumnInitialized { get; set; }
        private bool EnableAppendInitialized { get; set; }
        private bool EnableColumnHeadersInitialized { get; set; }
        /// <summary>
        /// Null unless the three-argument constructor was used; OutputLevel matters only when a
        /// logger is set.
        /// </summary>
        private ActionLogger Logger { get; set; }
        private OutputLevel OutputLevel { get; set; }

        #endregion

    }
}
