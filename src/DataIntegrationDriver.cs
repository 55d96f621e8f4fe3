/*
 * Runs one plugin data exchange from "/key:value" style arguments, which either come from a
 * command line or are built by the in-process constructor from assembly, class and logging
 * settings. DoDataExchange first reads the unattended flag, then builds an ActionLogger whose
 * targets come from an OnBeforeInstantiateActionLogger handler or from console, rolling file and
 * up to two SEQ sinks, and only then loads the exchanger class by reflection. The exchanger gets
 * the logger and, when in-process, the domain data set, builds its context from the unused
 * arguments, and runs BeforeDoDataExchange before DoDataExchange. DataExchangerBase and
 * DataExchangeContextBase supply the shared plumbing for plugin classes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrofen.Domain;
using Syrofen.Support.OOP.CommandLine;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;
using Syrofen.DataIntegration.Support;

namespace Syrofen.DataIntegration
{
    //*****************************************************************************
    //** 
    //** DataIntegrationDriver
    //** 
    //*****************************************************************************
    public class DataIntegrationDriver
    {
        //*********************************************************************
        //** Public Properties
        //*********************************************************************

        public bool IsExecutingUnattended { get; private set; }

        //*********************************************************************
        //** Private Properties
        //*********************************************************************

        private ActionLogger        Logger                                  { get; set; }

        /// <summary>
        /// True unless an OnBeforeInstantiateActionLogger handler supplied its own logger
        /// implementation and asked otherwise. DoDataExchange closes the logger in its finally
        /// block only when this is set.
        /// </summary>
        private bool                ShouldCloseLogger                       { get; set; }

        /// <summary>
        /// Must be assigned by a constructor before CommandLineArgumentsHelper is first read,
        /// because the helper captures these arguments when it is built.
        /// </summary>
        private string[]            Arguments                               { get; set; }

        private CommandLineArgumentsHelper          m_commandLineArgumentsHelper;
        /// <summary>
        /// Built on first access and then cached, so the helper never sees a later change to
        /// Arguments.
        /// </summary>
        private CommandLineArgumentsHelper          CommandLineArgumentsHelper
        {
            get
            {
                if (m_commandLineArgumentsHelper == null)
                {
                    // All keys are resolved through TextManager, so the key text comes from the
                    // registered resources. Assembly and Class are the only keys ValidateArguments
                    // requires.
                    string[] validCommandLineKeys =
                        {TextManager.Current["hdi_CommandLineKey_OutputLevel"],
                         TextManager.Current["hdi_CommandLineKey_LogFileName"],
                         TextManager.Current["hdi_CommandLineKey_Assembly"],
                         TextManager.Current["hdi_CommandLineKey_Class"],
                         TextManager.Current["hdi_CommandLineKey_Unattended"],
                         TextManager.Current["hdi_CommandLineKey_Context"],
                         TextManager.Current["hdi_CommandLineKey_Properties"],
                         TextManager.Current["hdi_CommandLineKey_SeqURL"],
                         TextManager.Current["hdi_CommandLineKey_SeqApiKey"],
                         TextManager.Current["hdi_CommandLineKey_SecondarySeqURL"],
                         TextManager.Current["hdi_CommandLineKey_SecondarySeqApiKey"]
                        };

                    m_commandLineArgumentsHelper = new CommandLineArgumentsHelper(Arguments, validCommandLineKeys);
                }

                return m_commandLineArgumentsHelper;
            }
        }

        /// <summary>
        /// Set only by the in-process constructor and null after the command-line constructor.
        /// DoDataExchange passes it to IInProcessPluginDataExchanger implementations in either
        /// case.
        /// </summary>
        private IDomainDataSet DomainDataSet { get; set; }

        /// <summary>
        /// Raised once per DoDataExchange from GetLoggerImplementation. A handler that sets
        /// eventArgs.Logger replaces the whole console, file and SEQ set-up.
        /// </summary>
        public event BeforeInstantiateActionLoggerEventHandler OnBeforeInstantiateActionLogger;

        static DataIntegrationDriver()
        {
            // Registered in the static constructor so that every TextManager key lookup, in any
            // instance, resolves against these resources before first use.
            TextManager.Current.RegisterResourceManager(CLR2.Resources.SyrofenStrings.ResourceManager);
        }

        /// <summary>
        /// Command-line entry. The args are kept as given and are parsed only when
        /// CommandLineArgumentsHelper is first used.
        /// </summary>
        public DataIntegrationDriver(string[] args)
        {
            Arguments = args;
        }

        /// <summary>
        /// In-process entry. It turns the direct parameters into the same argument array the
        /// command-line path receives, so the rest of the class runs unchanged, and it always marks
        /// the run unattended.
        /// </summary>
        public DataIntegrationDriver(IDomainDataSet domainDataSet, string dataExchangerAssemblyName, string dataExchangerNamespace, string dataExchangerClassName, string companyName, string productName, int loggingLevel)
        {
            // Clamps the level into 0..6, which is Off..Trace per the table in
            // GetLoggerImplementation. For example, -3 becomes 0 and 9 becomes 6.
            if (loggingLevel < 0)
            {
                loggingLevel = 0;
            }
            else if (loggingLevel > 6)
            {
                loggingLevel = 6;
            }

            // GetEntryAssembly can return null, for example when called from unmanaged code, so
            // the executing assembly's folder is used as the application directory instead.
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            if(entryAssembly == null)
            {
                entryAssembly = Assembly.GetExecutingAssembly();
            }

            // The exchanger DLL and its INI file are expected beside that assembly, as
            // appDirectory\<assembly name>.dll and appDirectory\<class name>.ini.
            string appDirectory = Path.GetDirectoryName(entryAssembly.Location);
            string dataExchangerAssemblyFileName = Path.Combine(appDirectory, dataExchangerAssemblyName + ".dll");
            string localSpecialFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The log path becomes LocalApplicationData\company\product\<major
            // version>\<class>.log, so each major version of the host writes to its own folder.
            string versionFolder = entryAssembly.GetName().Version.Major.ToString();
            string companyAndProductSubfolder = Path.Combine(companyName, productName);
            string defaultLogFilePath = Path.Combine(Path.Combine(Path.Combine(localSpecialFolder, companyAndProductSubfolder), versionFolder), dataExchangerClassName + ".log");

            // Each element has the form "/key:value". The OutputLevel value is the clamped
            // loggingLevel formatted by ToStringLibrary, and the Class value is
            // namespace-qualified as "Namespace.Class".
            string[] arguments = new string[]
            {
                "/" + TextManager.Current["hdi_CommandLineKey_Assembly"] + ":" + dataExchangerAssemblyFileName,
                "/" + TextManager.Current["hdi_CommandLineKey_Class"] + ":" + dataExchangerNamespace + "." + dataExchangerClassName,
                "/" + TextManager.Current["hdi_CommandLineKey_OutputLevel"] + ":" + ToStringLibrary.IntegerToString(loggingLevel, false, true),
                "/" + TextManager.Current["hdi_CommandLineKey_LogFileName"] + ":" + defaultLogFilePath,
                "/" + TextManager.Current["hdi_CommandLineKey_Unattended"] + ":" + "true",
                "/" + "INI" + ":" + Path.Combine(appDirectory, dataExchangerClassName + ".ini"),
            };

            DomainDataSet = domainDataSet;
            Arguments = arguments;
        }

        /// <summary>
        /// Returns false, with message and shouldDisplayHelp filled, when Assembly or Class is
        /// missing or has no value, or when OutputLevel fails the integer check. Both checks read
        /// through the lazily built helper.
        /// </summary>
        public bool ValidateArguments(out string message, out bool shouldDisplayHelp)
        {
            string[] requiredCommandLineKeys =
            {
                    TextManager.Current["hdi_CommandLineKey_Assembly"],
                    TextManager.Current["hdi_CommandLineKey_Class"]
            };

            // Paired by index with requiredCommandLineKeys. A true entry means that key must also
            // carry a value.
            bool[] requiredCommandLineValues =
            {
                    true,
                    true
            };

            if (!CommandLineLibrary.ValidateArguments(CommandLineArgumentsHelper, Arguments,
                    requiredCommandLineKeys, requiredCommandLineValues, out message, out shouldDisplayHelp))
            {
                return false;
            }

            if (!CommandLineLibrary.ValidateCommandLineValueIsInteger(CommandLineArgumentsHelper, "hdi_CommandLineKey_OutputLevel", out message))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order of steps matters. The unattended flag must be known before any banner is
        /// written, and the logger must exist before the exchanger loads so that load failures can
        /// be reported.
        /// </summary>
        public void DoDataExchange()
        {
            InitializeUnattendedExecutionFlag();
            InitializeLogger();

            try
            {
                IPluginDataExchanger dataExchanger = null;

                // By this point the reason for the failure has already been logged. The early
                // return still passes through finally, so the logger is closed.
                if (!LoadDataExchangerImplementation(out dataExchanger))
                {
                    return;
                }

                dataExchanger.SetActionLogger(Logger);

                // Only in-process exchangers receive the domain data set. In command-line runs
                // DomainDataSet is null here.
                if(dataExchanger is IInProcessPluginDataExchanger)
                {
                    (dataExchanger as IInProcessPluginDataExchanger).SetDomainDataSet(DomainDataSet);
                }

                // Hands the exchanger the arguments the helper reports as unused, so the exchanger
                // can build its own context from them.
                string[] unusedArgs = CommandLineArgumentsHelper.GetUnusedArguments();

                object dataExchangeContext = dataExchanger.NewDataExchangeContext(unusedArgs);

                WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_CommencingDataExchange"]);

                // A false result from BeforeDoDataExchange skips DoDataExchange and is logged the
                // same way as a failed exchange.
                if (dataExchanger.BeforeDoDataExchange(dataExchangeContext))
                {
                    WriteDataExchangeResultToLogger(dataExchanger.DoDataExchange(dataExchangeContext));
                }
                else
                {
                    WriteDataExchangeResultToLogger(false);
                }
            }
            catch(Exception ex)
            {
                // Exceptions from loading, context creation or the exchange are swallowed here.
                // They are written only when the logger's level passes the Warning check.
                if (Logger.OutputLevelHigherThanOrEqualTo(OutputLevel.Warning))
                {
                    Logger.WriteException(ex, true);
                }           
            }
            finally
            {
                // Skipped when an event handler supplied the logger and left ShouldCloseLogger
                // false, so that logger stays open for its owner.
                if(ShouldCloseLogger)
                {
                    Logger.Close();
                }
            }
        }

        /// <summary>
        /// Returns false with dataExchanger set to null when any reflection step fails, and logs
        /// the load error text as a Warning. On success it also writes the exchanger's banner,
        /// unless the run is unattended.
        /// </summary>
        private bool LoadDataExchangerImplementation(out IPluginDataExchanger dataExchanger)
        {
            WriteInitializingDataExchangerToLogger();

            // GetPluginDataExchangerImplementation fills this only from the assembly load. The
            // type, constructor and interface steps leave it as the load set it.
            string loadErrorMessage = string.Empty;

            dataExchanger = GetPluginDataExchangerImplementation(out loadErrorMessage);

            if (dataExchanger == null)
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Warning, loadErrorMessage);
                }

                return false;
            }

            WriteLoadedDataExchangerInformationToLogger(dataExchanger);

            return true;
        }

        /// <summary>
        /// A missing Unattended key, or a value that bool.TryParse rejects such as "yes", leaves
        /// the run attended. "true" in any letter case sets it.
        /// </summary>
        private void InitializeUnattendedExecutionFlag()
        {
            bool unattended = false;

            if (CommandLineArgumentsHelper.IsCommandLineKeyPresent(TextManager.Current["hdi_CommandLineKey_Unattended"]))
            {
                if (!Boolean.TryParse(CommandLineArgumentsHelper.GetCommandLineValue(TextManager.Current["hdi_CommandLineKey_Unattended"]), out unattended))
                {
                    unattended = false;
                }
            }

            IsExecutingUnattended = unattended;
        }

        private void InitializeLogger()
        {
            // Int32.MinValue is treated as "no usable value", so a missing or unreadable
            // OutputLevel falls back to Verbose.
            int logLevel = CommandLineLibrary.GetIntegerValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_OutputLevel", null);
            if(logLevel == Int32.MinValue)
            {
                logLevel = (int)OutputLevel.Verbose;
            }

            // Out-of-range levels also fall back to Verbose rather than being clamped as the
            // in-process constructor does. For example, 9 becomes Verbose (4), not Trace.
            if (logLevel < (int)OutputLevel.Off || logLevel > (int)OutputLevel.Trace)
            {
                logLevel = (int)OutputLevel.Verbose;
            }

            string logFilePath = CommandLineLibrary.GetStringValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_LogFileName", null);
            // The ActionLogger exists from here on even at level Off, which is why DoDataExchange
            // calls Logger without a null check.
            Logger = new ActionLogger();

            // Support remote SEQ seqApiKey by passing the following command line arguments.
            // hdi_CommandLineKey_Context
            // hdi_CommandLineKey_Properties
            // hdi_CommandLineKey_SeqURL
            // hdi_CommandLineKey_SeqApiKey
            // hdi_CommandLineKey_SecondarySeqURL
            // hdi_CommandLineKey_SecondarySeqApiKey
            string logContext = CommandLineLibrary.GetStringValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_Context", null);
            // Int32.MinValue here means no property flags were given. GetSerilogSEQLogger then
            // leaves the dynamic properties unset.
            int logProperties = CommandLineLibrary.GetIntegerValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_Properties", null);
            string seqServerURL = CommandLineLibrary.GetStringValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_SeqURL", null);
            string seqServerApiKey = CommandLineLibrary.GetStringValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_SeqApiKey", null);
            string seqSecondaryServerURL = CommandLineLibrary.GetStringValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_SecondarySeqURL", null);
            string seqSecondaryServerApiKey = CommandLineLibrary.GetStringValueFromCommandLine(CommandLineArgumentsHelper, "hdi_CommandLineKey_SecondarySeqApiKey", null);

            // GetLoggerImplementation runs before InitializeLogger receives its result. That call
            // also sets ShouldCloseLogger and may raise OnBeforeInstantiateActionLogger.
            Logger.InitializeLogger(GetLoggerImplementation(logFilePath, (OutputLevel)logLevel, logContext, logProperties, seqServerURL, seqServerApiKey, //* <~~ Call this last
                                        seqSecondaryServerURL, seqSecondaryServerApiKey), (OutputLevel)logLevel);
        }

        // Third-Party logging implementations configured in DataIntegrationDriver are as follows:
        //      1. ConsoleLogger (default implementation / always configured)
        //      2. SerilogRollingFileLogger (default implementation / configured based on LogFilePath value)
        //      3. SerilogSEQLogger (optional implementation / configured based on SEQ Server configuration managed from inside DataIntegration IControl implementation) 
        private ILoggerImplementation GetLoggerImplementation(string logFilePath, OutputLevel outputLevel, string logContext, int logProperties, string seqServerURL, string seqServerApiKey, string seqSecondaryServerURL, string seqSecondaryServerApiKey)
        {
            // Defaults to closing. Only a handler-supplied logger can change this.
            ShouldCloseLogger = true;

            if (OnBeforeInstantiateActionLogger != null)
            {
                LoggerImplementationEventArgs eventArgs = new LoggerImplementationEventArgs();
                OnBeforeInstantiateActionLogger(this, eventArgs);

                // A handler that leaves Logger null falls through to the built-in sinks, and its
                // ShouldCloseLogger value is ignored.
                if (eventArgs.Logger != null)
                {
                    ShouldCloseLogger = eventArgs.ShouldCloseLogger;

                    // Short-circuit and return the Logger submitted in eventArgs.

                    return eventArgs.Logger;
                }
            }

            // LoggingLevel 0 = OutputLevel.Off                     
            //              1 = OutputLevel.Critical             
            //              2 = OutputLevel.Warning                     
            //              3 = OutputLevel.Important
            //              4 = OutputLevel.Verbose (debug)              
            //              5 = OutputLevel.Debug (peripheral debug)
            //              6 = OutputLevel.Trace (super debug mode - noisy as all heck)

            if (outputLevel == OutputLevel.Off)
            {
                // At Off no sink is built, not even the console one, and InitializeLogger receives
                // null.
                return null;
            }

            List<ILoggerImplementation> loggerImplementations = new List<ILoggerImplementation>();

            // Console Driver is used to dump messages out to the console window.
            ConsoleLogger consoleLogger = new ConsoleLogger(true, true);
            // Console output is stamped with the current UTC time through the dynamic property
            // flag.
            consoleLogger.SetDynamicProperties(PropertyFlags.DateTimeUtcNow);
            loggerImplementations.Add(consoleLogger);

            // SerilogRollingFileLogger Driver is used to dump messages out to a file specified by the command line which is typically passed in from the DataIntegration IControl implementation.  
            loggerImplementations.Add(GetFileLogger(outputLevel, logFilePath));

            // Serilog SEQLogger is used to dump messages out to a SEQ Server typically configured in the user interface.
            ILoggerImplementation loggerImplementation = GetSerilogSEQLogger(logContext, logProperties, seqServerURL, seqServerApiKey);
            // The primary and secondary SEQ servers are handled independently. Each is added only
            // when its URL is non-blank, so the list ends up holding two to four sinks.
            if(loggerImplementation != null)
            {
                loggerImplementations.Add(loggerImplementation);
            }

            loggerImplementation = GetSerilogSEQLogger(logContext, logProperties, seqSecondaryServerURL, seqSecondaryServerApiKey);
            if(loggerImplementation != null)
            {
                loggerImplementations.Add(loggerImplementation);
            }

            // The sinks are combined behind one MultipleOutputLogger, which becomes the single
            // implementation given to the ActionLogger.
            return new MultipleOutputLogger(loggerImplementations.ToArray());
        }

        private ILoggerImplementation GetFileLogger(OutputLevel outputLevel, string logFilePath)
        {
            // Only the Debug and Trace levels pass true for the overwrite flag; every other level
            // passes false.
            bool shouldOverwriteRollingFileLogger = outputLevel == OutputLevel.Debug || outputLevel == OutputLevel.Trace;

            return new SerilogRollingFileLogger(new FilePath(logFilePath), 5242880, shouldOverwriteRollingFileLogger);
        }

        /// <summary>
        /// Returns null when the URL is blank. The Context static property is added only when
        /// logContext is non-blank and the logger is configurable. Dynamic properties are set only
        /// under those same conditions and only when logProperties was given. The API key is passed
        /// through even if it is blank.
        /// </summary>
        private ILoggerImplementation GetSerilogSEQLogger(string logContext, int logProperties, string seqServerURL, string seqServerApiKey)
        {
            ILoggerImplementation loggerImplementation = null;

            if (!StringLibrary.IsBlank(seqServerURL))
            {
                loggerImplementation = new SerilogSEQLogger(seqServerURL, seqServerApiKey);

                // Configure SEQ
                if (!StringLibrary.IsBlank(logContext))
                {
                    if ((loggerImplementation as IConfigurableLoggerImplementation) != null)
                    {
                        IConfigurableLoggerImplementation configurableLoggerImplementation = (loggerImplementation as IConfigurableLoggerImplementation);

                        configurableLoggerImplementation.AddStaticProperty(TextManager.Current["hdi_LogProperty_Context"], logContext);

                        // Int32.MinValue marks an absent Properties argument.
                        if (logProperties != Int32.MinValue)
                        {
                            try
                            {
                                configurableLoggerImplementation.SetDynamicProperties((PropertyFlags)logProperties);
                            }
                            catch
                            {
                                // PropertyFlags was submitted with an invalid value.  Other SEQ server configuration should still function.
                            }
                        }
                    }
                }
            }

            return loggerImplementation;
        }

        /// <summary>
        /// Works through assembly load, type lookup, public parameterless construction and the
        /// IPluginDataExchanger cast. It logs each attempt at Debug and each success at Verbose,
        /// and the first failing step logs a Warning and returns null.
        /// </summary>
        private IPluginDataExchanger GetPluginDataExchangerImplementation(out string loadErrorMessage)
        {
            loadErrorMessage = string.Empty;

            string assemblyName = CommandLineArgumentsHelper.GetCommandLineValue(TextManager.Current["hdi_CommandLineKey_Assembly"]);
            string className = CommandLineArgumentsHelper.GetCommandLineValue(TextManager.Current["hdi_CommandLineKey_Class"]);

            WriteMessage(OutputLevel.Debug, TextManager.Current["hdi_LogMessage_AttemptingToLoadDataExchangerAssembly", assemblyName]);

            Assembly dataExchangerAssembly = Support.SupportLibrary.LoadAssembly(assemblyName, out loadErrorMessage);
            if (dataExchangerAssembly == null)
            {
                WriteMessage(OutputLevel.Warning, TextManager.Current["hdi_LogMessage_FailedToLoadDataExchangerAssembly", assemblyName]);
                return null;
            }

            WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_DataExchangerAssemblyLoaded", dataExchangerAssembly.FullName]);

            WriteMessage(OutputLevel.Debug, TextManager.Current["hdi_LogMessage_AttemptingToGetDataExchangerType", className]);

            // className must be namespace-qualified. Assembly.GetType returns null rather than
            // throwing when the type is not found.
            Type dataExchangerType = dataExchangerAssembly.GetType(className);
            if (dataExchangerType == null)
            {
                WriteMessage(OutputLevel.Warning, TextManager.Current["hdi_LogMessage_FailedToGetDataExchangerType", className]);
                return null;
            }

            WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_DataExchangerTypeAcquired", dataExchangerType.ToString()]);

            WriteMessage(OutputLevel.Debug, TextManager.Current["hdi_LogMessage_AttemptingToInstantiateDataExchanger", className]);

            // Only a public parameterless instance constructor qualifies. If none exists, the
            // null-conditional call leaves the object null. An exception thrown by the constructor
            // itself reaches the catch in DoDataExchange.
            object dataExchangerObject = dataExchangerType.GetConstructor(BindingFlags.Public | BindingFlags.Instance,
                    null, new Type[0], null)?.Invoke(new object[] { });

            if (dataExchangerObject == null)
            {
                WriteMessage(OutputLevel.Warning, TextManager.Current["hdi_LogMessage_FailedToInstantiatedDataExchanger", className]);
                return null;
            }

            WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_DataExchangerInstantiated", dataExchangerType.ToString()]);

            WriteMessage(OutputLevel.Debug, TextManager.Current["hdi_LogMessage_AttemptingToGetIPluginDataExchangerImplementation", className]);
            
            // A class that constructs but does not implement IPluginDataExchanger is rejected
            // here.
            IPluginDataExchanger dataExchanger = dataExchangerObject as IPluginDataExchanger;
            if (dataExchanger == null)
            {
                WriteMessage(OutputLevel.Warning, TextManager.Current["hdi_LogMessage_FailedToGetIPluginDataExchangerImplementation", className]);

                return null;
            }

            WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_IPluginDataExchangerImplementationAcquired", dataExchangerType.ToString()]);

            return dataExchanger;
        }

        /// <summary>
        /// Writes a delineated banner at Verbose in attended runs only. Unattended runs, which
        /// include every in-process run, skip it.
        /// </summary>
        private void WriteInitializingDataExchangerToLogger()
        {
            if (IsExecutingUnattended)
            {
                // Do Nothing
                return;
            }

            if (Logger != null)
            {
                Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_OutputDelineation"], WriteMessagePreferenceFlags.None);
                Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_InitializingDataExchanger"], WriteMessagePreferenceFlags.None);
                Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_OutputDelineation"], WriteMessagePreferenceFlags.None);
                Logger.WriteMessage(OutputLevel.Verbose, string.Empty, WriteMessagePreferenceFlags.None);
            }
        }

        private void WriteLoadedDataExchangerInformationToLogger(IPluginDataExchanger dataExchanger)
        {
            if (IsExecutingUnattended)
            {
                // Do Nothing
                return;
            }

            if (Logger != null)
            {
                if (dataExchanger.DataExchangerTitle != String.Empty || dataExchanger.DataExchangerVersion != null || dataExchanger.DataExchangerCopyright != String.Empty)
                {
                    // A null version is shown as an empty string.
                    string dataExchangerVersion = dataExchanger.DataExchangerVersion != null ? dataExchanger.DataExchangerVersion.ToString() : String.Empty;

                    Logger.WriteMessage(OutputLevel.Verbose, String.Empty, WriteMessagePreferenceFlags.None);
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_OutputDelineation"], WriteMessagePreferenceFlags.None);
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_DataExchangerTitle", dataExchanger.DataExchangerTitle], WriteMessagePreferenceFlags.None);
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_DataExchangerVersion", dataExchangerVersion], WriteMessagePreferenceFlags.None);
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_DataExchangerCopyright", dataExchanger.DataExchangerCopyright], WriteMessagePreferenceFlags.None);
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_OutputDelineation"], WriteMessagePreferenceFlags.None);
                    Logger.WriteMessage(OutputLevel.Verbose, String.Empty, WriteMessagePreferenceFlags.None);
                }
            }
        }

        /// <summary>
        /// Success and failure are both logged at Verbose, so a failure is not written at a more
        /// severe level than a success.
        /// </summary>
        private void WriteDataExchangeResultToLogger(bool succeeded)
        {
            if (Logger != null)
            {
                if (succeeded)
                {
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_DataExchangeSuccessful"]);
                }
                else
                {
                    Logger.WriteMessage(OutputLevel.Verbose, TextManager.Current["hdi_LogMessage_DataExchangeFailed"]);
                }
            }
        }

        /// <summary>
        /// A null-guarded wrapper around the logger; Logger is null only before InitializeLogger
        /// runs.
        /// </summary>
        private void WriteMessage(OutputLevel outputLevel, string message)
        {
            if (Logger != null)
            {
                Logger.WriteMessage(outputLevel, message);
            }
        }
    }

    //*****************************************************************************
    //** 
    //** DataExchangerBase
    //** 
    //*****************************************************************************
    public abstract class DataExchangerBase : IPluginDataExchanger
    {   
        /// <summary>
        /// Set by the driver through SetActionLogger after construction and before
        /// NewDataExchangeContext, so it is still null inside a derived constructor.
        /// </summary>
        protected ActionLogger      Logger                                  { get; private set; }

        /// <summary>
        /// A public parameterless constructor is needed because the driver instantiates exchangers
        /// only through one.
        /// </summary>
        public DataExchangerBase()
        {
            //* Do Nothing
        }

        /// <summary>
        /// Receives the arguments the driver's helper reported as unused. The returned object is
        /// passed unchanged to BeforeDoDataExchange and DoDataExchange.
        /// </summary>
        public abstract object NewDataExchangeContext(string[] arguments);

        /// <summary>
        /// Returning false stops the run before DoDataExchange, and the driver logs it as a failed
        /// exchange.
        /// </summary>
        public abstract bool BeforeDoDataExchange(object dataExchangeContext);

        public abstract bool DoDataExchange(object dataExchangeContext);

        public void SetActionLogger(ActionLogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Expects the context to be a DataExchangeContextBase. Returns null when its source is not
        /// a FilePath.
        /// </summary>
        protected FilePath GetDataExchangeSourceAsFilePath(object dataExchangeContext)
        {
            return (dataExchangeContext as DataExchangeContextBase).DataExchangeSource as FilePath;
        }

        protected FilePath GetDataExchangeDestinationAsFilePath(object dataExchangeContext)
        {
            return (dataExchangeContext as DataExchangeContextBase).DataExchangeDestination as FilePath;
        }

        /// <summary>
        /// Delegates to FileSystemLibrary with this exchanger's Logger and the two message keys,
        /// one for an invalid path and one for a missing path.
        /// </summary>
        protected bool ValidateSourcePath(FilePath sourceFileName, string sourceFileInvalidPathMessageKey, string sourceFileMissingPathMessageKey)
        {
            if (!FileSystemLibrary.ValidateSource(sourceFileName, Logger, sourceFileInvalidPathMessageKey, sourceFileMissingPathMessageKey))
            {
                return false;
            }

            return true;
        }

        protected bool ValidateDestinationPath(DirectoryPath directoryPath, string textManagerInvalidPathKey)
        {
            return FileSystemLibrary.ValidateDestination(directoryPath, Logger, textManagerInvalidPathKey);
        }

        public abstract string DataExchangerTitle { get; }

        public abstract Version DataExchangerVersion { get; }

        public abstract string DataExchangerCopyright { get; }
    }

    //*****************************************************************************
    //** 
    //** DataExchangeContextBase
    //** 
    //*****************************************************************************
    public abstract class DataExchangeContextBase : ConfigurationSettingsBase
    {
        /// <summary>
        /// Passes the logger and configuration reader straight to ConfigurationSettingsBase.
        /// </summary>
        public DataExchangeContextBase(ActionLogger logger, IConfigurationReader configurationReader)
            : base(logger, configurationReader)
        {

        }

        /// <summary>
        /// Typed as object so each context can choose its own kind of source. The base exchanger's
        /// helpers read it as a FilePath.
        /// </summary>
        public abstract object DataExchangeSource { get; }

        public abstract object DataExchangeDestination { get; }
    }

}
