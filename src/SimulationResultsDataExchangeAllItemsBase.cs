/*
 * Base for reading simulation results for all items at one time step. GetValuesForTime can first
 * check the time against the context's configured minimum and maximum, and only then delegates to
 * the subclass's GetValuesForTimeImpl. GetAlignedTimeInSeconds moves a time to the configured
 * increment only when the context enables alignment.
 */
namespace Syrofen.DataIntegration
{
	using Syrofen.Support.OOP.Logging;

	public abstract class SimulationResultsDataExchangeAllItemsBase : DataExchangeAllItemsBase
	{	
		public SimulationResultsDataExchangeAllItemsBase( ActionLogger logger, SimulationResultsDataExchangeContextBase dataExchangeContext ) : base ( logger )
		{
			this.DataExchangeContext = dataExchangeContext;
		}

		public double[] GetValuesForTime( int timeInSeconds, bool applyCustomTimes )
		{
			// A one-element NaN array is what callers get for a time outside the window.
			double[]     valuesForTime = new double[] { double.NaN };
			
			if ( applyCustomTimes )
			{
				bool           timeExceedsMinimum = ( timeInSeconds >= DataExchangeContext.MinimumTimeInSeconds );
				bool           timeDoesNotExceedMaximum = ( timeInSeconds <= DataExchangeContext.MaximumTimeInSeconds );
			
				// Both bounds are inclusive: with minimum 0 and maximum 86400, times 0 and 86400
				// pass, while 86401 returns the NaN array.
				if ( ! ( timeExceedsMinimum && timeDoesNotExceedMaximum ) )
				{
					return valuesForTime;
				}
			}

			valuesForTime = GetValuesForTimeImpl( timeInSeconds );
									
			return valuesForTime;
		}

		public int GetAlignedTimeInSeconds( int timeInSeconds, long referenceDateTimeInTicks )
		{
			int    alignedTimeInSeconds = timeInSeconds;
			
			if ( this.DataExchangeContext.EnableTimeAlignment )
			{		
				alignedTimeInSeconds = Syrofen.DataIntegration.Support.SupportLibrary.ApplyTimeAlignment( timeInSeconds, referenceDateTimeInTicks, this.DataExchangeContext.AlignmentIncrementInSeconds );
			}
			return alignedTimeInSeconds;
		}

		protected SimulationResultsDataExchangeContextBase DataExchangeContext
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// Subclasses supply the values for all items at the given time; this is reached only when
		/// the window check passes or is skipped.
		/// </summary>
		protected abstract double[] GetValuesForTimeImpl( int timeInSeconds );
	}
}
