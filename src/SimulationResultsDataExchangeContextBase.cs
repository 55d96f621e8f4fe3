/*
 * Reads simulation-result exchange settings from configuration on demand: results file path, time
 * window bounds, alignment increment, alignment and batch switches, and time option. Each property
 * reads its setting on first access and caches it. A sentinel tells unread from read: null for
 * references, int.MinValue for integers, and a separate initialized flag for each boolean. Setting
 * keys and some defaults are looked up through TextManager rather than written as literals.
 */
namespace Syrofen.DataIntegration
{
	using Syrofen.Support.OOP.Configuration;
	using Syrofen.Support.OOP.FileSystem;
	using Syrofen.Support.OOP.Logging;
	using Syrofen.Support.Support;

	public abstract class SimulationResultsDataExchangeContextBase : UnitizedFieldDataExchangeContextBase
	{
		private bool      m_enableTimeAlignment;
		private bool      m_enableBatch;
		private string    m_timeOption;
		private FilePath  m_dataExchangeSource;
		
		/// <summary>
		/// int.MinValue means the value has not yet been read from configuration.
		/// </summary>
		private int       m_maximumTimeInSeconds   = int.MinValue;
		private int       m_minimumTimeInSeconds   = int.MinValue;
		private int       m_alignmentIncrementInSeconds = int.MinValue;
				
		public SimulationResultsDataExchangeContextBase( ActionLogger logger, IConfigurationReader configurationReader ) : base ( logger, configurationReader )
		{
			InitializeFlags();
		}

		private void InitializeFlags()
		{
			// Booleans have no spare value to act as a sentinel, so these flags record whether
			// each has been read.
			this.EnableTimeAlignmentInitialized = false;
			this.EnableBatchInitialized = false;
		}

		public override object DataExchangeSource
		{
			get
			{
				if ( m_dataExchangeSource == null )
				{
					// The path is read once and cached; later calls return the same object.
					m_dataExchangeSource = ReadFilePath( TextManager.Current[ "hdi_ResultsFileName" ], string.Empty );
				}
				return m_dataExchangeSource;
			}
		}

		public int MaximumTimeInSeconds
		{
			get
			{
				if ( this.m_maximumTimeInSeconds == int.MinValue )
				{
					// Defaults to 86400 seconds, one day.
					this.m_maximumTimeInSeconds = ReadIntegerValueGreaterThanZero( TextManager.Current[ "hdi_MaximumTimeInSeconds" ], ( 60 * 60 * 24 ) );
				}
				return this.m_maximumTimeInSeconds;
			}
		}

		public int MinimumTimeInSeconds
		{
			get
			{
				if ( this.m_minimumTimeInSeconds == int.MinValue )
				{
					// Defaults to 0, so with default settings the window runs from 0 to 86400
					// seconds.
					this.m_minimumTimeInSeconds = ReadIntegerValueGreaterThanZero( TextManager.Current[ "hdi_MinimumTimeInSeconds" ], ( 60 * 60 * 0 ) );
				}
				return this.m_minimumTimeInSeconds;
			}
		}

		public int AlignmentIncrementInSeconds
		{		
			get
			{
				if ( this.m_alignmentIncrementInSeconds == int.MinValue )
				{
					// Defaults to 3600 seconds, one hour.
					this.m_alignmentIncrementInSeconds = ReadIntegerValueGreaterThanZero( TextManager.Current[ "hdi_AlignmentIncrementInSeconds" ], ( 60 * 60 * 1 ) );
				}
				return this.m_alignmentIncrementInSeconds;
			}
		}

		public bool EnableTimeAlignment
		{
			get
			{
				// The flag is set after the read, so the configuration is consulted only on the
				// first access.
				if ( ! this.EnableTimeAlignmentInitialized )
				{
					this.m_enableTimeAlignment = base.ConfigurationReader.ReadBoolean( TextManager.Current[ "hdi_EnableTimeAlignment" ], defaultValue : false );
					this.EnableTimeAlignmentInitialized = true;
				}
				return this.m_enableTimeAlignment;
			}
		}
		
		public bool EnableBatch
		{
			get
			{
				if ( ! this.EnableBatchInitialized )
				{
					this.m_enableBatch = base.ConfigurationReader.ReadBoolean( TextManager.Current[ "hdi_EnableBatch" ], defaultValue : false );
					this.EnableBatchInitialized = true;
				}
				return this.m_enableBatch;
			}
		}

		public string TimeOption
		{
			get
			{
				if ( this.m_timeOption == null )
				{
					// The default time option is itself looked up through TextManager.
					this.m_timeOption = base.ConfigurationReader.ReadString( TextManager.Current[ "hdi_TimeOption" ], TextManager.Current[ "hdi_DataExchangeTimeOption_Default" ] );
				}
				return this.m_timeOption;
			}
		}

		/// <summary>
		/// Tracks whether m_enableTimeAlignment holds a value read from configuration.
		/// </summary>
		private bool EnableTimeAlignmentInitialized
		{
			get;
			set;
		}

		/// <summary>
		/// Tracks whether m_enableBatch holds a value read from configuration.
		/// </summary>
		private bool EnableBatchInitialized
		{
			get;
			set;
		}
	}
}
