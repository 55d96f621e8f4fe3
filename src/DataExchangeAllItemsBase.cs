/*
 * Base for exchanging data for all items at once; it keeps the logger given at construction for
 * subclasses.
 */
namespace Syrofen.DataIntegration
{
	using Syrofen.Domain;
	using Syrofen.Support.OOP.Logging;

	public abstract class DataExchangeAllItemsBase
	{
		public DataExchangeAllItemsBase( ActionLogger logger )
		{
			this.Logger             = logger;
		}

		protected ActionLogger Logger { get; private set; }
	}
}
