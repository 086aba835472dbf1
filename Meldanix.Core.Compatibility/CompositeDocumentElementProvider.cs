using System;

using Meldanix;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Element provider for Composite Documents.
	/// </summary>
	class CompositeDocumentElementProvider : ElementProvider
	{
		/// <summary>
		/// Collection Type supported.
		/// </summary>
		internal override string[] CollectionTypes { get { return _collections; } }

		/// <summary>
		/// Context Type supported.
		/// </summary>
		internal override string[] ContextTypes { get { return _contexts; } }

		/// <summary>
		/// Get all of the composite documents that meet criteria.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="Telementlist">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">The type of context.</param>
		/// <param name="contextID">For the element provider.</param>
		/// <param name="properties">The element provider properties or <see langword="null"/></param>
		/// <returns>ElementList of Element</returns>
		internal override Telementlist GetElements<Telement, Telementlist>(Session session, string contextType, long contextID, ElementProviderProperties properties) 
		{
			Telementlist returnValue = new Telementlist();
			// The document is loaded and guarded before the context type is checked, so a missing
			// ID fails even for an invalid context type.
			CompositeDocument document = CompositeDocument.FromID(session, contextID, false, false);
			Meldanix.Common.Guard.VerifyArgumentNotNull(document, "No document exists for ID: " + contextID);

			if (contextType.ToLowerInvariant() == "compounddocument")
			{
				return GetElements<Telement, Telementlist>(session, contextType, document, properties);
			}
			else
			{
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
		}

		/// <summary>
		/// Get all of the composite documents that meet criteria.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="Telementlist">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">The type of context.</param>
		/// <param name="context">For the element provider.</param>
		/// <param name="properties">The element provider properties or <see langword="null"/></param>
		/// <returns>ElementList of Element</returns>
		internal override Telementlist GetElements<Telement, Telementlist>(Session session, string contextType, object context, ElementProviderProperties properties) 
		{
			Telementlist returnValue = new Telementlist();
			CompositeDocument document = (CompositeDocument)context;

			if (contextType.ToLowerInvariant() == "compounddocument")
			{
				// The whole hierarchy goes to a single CreateElement call, which fills the list.
				CompositeDocumentCollection retList = document.Hierarchy;
			
				ElementProviderUtility<Telement, Telementlist>.CreateElement(session, retList, returnValue);
			}
			else
			{
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
			
			return returnValue;
		}

		/// <summary>
		/// The context name "CompoundDocument" is matched case-insensitively against
		/// "compounddocument" in both overloads.
		/// </summary>
		private static string[] 
			_collections = new string[] { "CompoundDocument" },
			_contexts = new string[] { "CompoundDocument" };
	}	
}
