/*
 * Base for exchanging one element's data: keeps a logger and an element identifier, both fixed at
 * construction.
 */
namespace Syrofen.DataIntegration
{
	using Syrofen.Support.OOP.Logging;

	public abstract class DataExchangeItemBase
	{		
		public DataExchangeItemBase( ActionLogger logger, object elementIdentifier )
		{
			this.Logger            = logger;
			this.ElementIdentifier = elementIdentifier;
		}

		/// <summary>
		/// Calls ToString on the identifier, so a null identifier throws here; subclasses may
		/// override this to format it differently.
		/// </summary>
		protected virtual string GetElementIdentifierAsString()
		{
			return this.ElementIdentifier.ToString();
		}

		protected ActionLogger Logger
		{
			get;
			private set;
		}

		protected object ElementIdentifier
		{
			get;
			private set;
		}
		
	}
}
