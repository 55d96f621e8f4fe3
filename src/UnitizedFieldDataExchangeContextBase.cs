/*
 * Reads the field name, exchange precision and unit conversion factor from configuration on
 * demand. Each is cached on first access, with null, int.MinValue or double.MinValue marking a
 * value not yet read.
 */
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.DataIntegration
{
	public abstract class UnitizedFieldDataExchangeContextBase : DataExchangeContextBase
	{		
		private string      m_fieldName;
		private int         m_exportPrecision           = int.MinValue;
		private double      m_unitConversionFactor      = double.MinValue;

		public UnitizedFieldDataExchangeContextBase( ActionLogger logger, IConfigurationReader configurationReader ) : base( logger, configurationReader )
		{}

		public string FieldName
		{
			get
			{
				if ( m_fieldName == null )
				{
					// Defaults to an empty string; since the cache tests for null, an empty result
					// is kept rather than read again.
					m_fieldName = base.ConfigurationReader.ReadString( TextManager.Current[ "hdi_FieldName" ], string.Empty );
				}
				return m_fieldName;
			}
		}

		public int ExchangePrecision
		{
			get
			{
				if ( m_exportPrecision == int.MinValue )
				{
					// Defaults to 2 when no precision is configured.
					m_exportPrecision = base.ConfigurationReader.ReadInt32( TextManager.Current[ "hdi_ExchangePrecision" ], defaultValue : 2 );
				}
				return m_exportPrecision;
			}
		}

		public double UnitConversionFactor
		{
			get
			{
				if ( m_unitConversionFactor == double.MinValue )
				{
					// Defaults to 1.0 when no factor is configured.
					m_unitConversionFactor = base.ConfigurationReader.ReadRealNumber( TextManager.Current[ "hdi_UnitConversionFactor" ], 1.0 );
				}
				return m_unitConversionFactor;
			}
		}
	}
}
