/*
 * Base for reading one element's simulation result at one time step. GetValueForTime can reject
 * times outside the context's inclusive minimum–maximum window, then asks the subclass's
 * GetValueForTimeImpl for the value. When that value is NaN, it logs a warning naming the element
 * and the time. GetAlignedTimeInSeconds moves a time to the configured increment only when
 * alignment is enabled.
 */
namespace Syrofen.DataIntegration
{
	using Syrofen.Support.OOP.Library;
	using Syrofen.Support.OOP.Logging;
	using Syrofen.Support.Support;

	public abstract class SimulationResultsDataExchangeItemBase : DataExchangeItemBase
	{
		public SimulationResultsDataExchangeItemBase( ActionLogger logger, object elementIdentifier, SimulationResultsDataExchangeContextBase dataExchangeContext )
			: base ( logger, elementIdentifier )
		{
			this.DataExchangeContext = dataExchangeContext;
		}

		public double GetValueForTime( int timeInSeconds, bool applyCustomTimes )
		{
			if ( applyCustomTimes ) 
			{
				bool           timeExceedsMinimum = ( timeInSeconds >= DataExchangeContext.MinimumTimeInSeconds );
				bool           timeDoesNotExceedMaximum = ( timeInSeconds <= DataExchangeContext.MaximumTimeInSeconds );
			
				if ( ! ( timeExceedsMinimum && timeDoesNotExceedMaximum ) ) 
				{
					// Times outside the window return NaN without a warning; only a NaN from the
					// subclass is logged.
					return double.NaN;
				}
			}

			double            valueForTime = GetValueForTimeImpl( timeInSeconds );
						
			// With no logger, a NaN value is returned without any message.
			if ( double.IsNaN( valueForTime ) && ( this.Logger != null ) ) 
			{
				// The message is built from the element identifier as text and the time in
				// seconds.
				this.Logger.WriteMessage( OutputLevel.Warning, TextManager.Current[ "hdi_LogMessage_UnableToReadValue", this.GetElementIdentifierAsString(), ToStringLibrary.IntegerToString( timeInSeconds, false, false ) ] );
			}
									
			return valueForTime;
		}

		public int GetAlignedTimeInSeconds( int timeInSeconds, long referenceDateTimeInTicks )
		{
			int    alignedTimeInSeconds = timeInSeconds;
						
			if ( this.DataExchangeContext.EnableTimeAlignment )
			{
				alignedTimeInSeconds = Syrofen.DataIntegration.Support.SupportLibrary.ApplyTimeAlignment( timeInSeconds, referenceDateTimeInTicks,  this.DataExchangeContext.AlignmentIncrementInSeconds );
			}
			return alignedTimeInSeconds;
		}

		protected SimulationResultsDataExchangeContextBase DataExchangeContext
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// Subclasses return NaN when no value exists for the time; the caller then logs the
		/// warning.
		/// </summary>
		protected abstract double GetValueForTimeImpl( int timeInSeconds );
	}
}
