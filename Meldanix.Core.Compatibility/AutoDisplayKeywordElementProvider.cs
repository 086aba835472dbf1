using System;

using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Element provider for AutoDisplay Keywords.
	/// </summary>
	class AutoDisplayKeywordElementProvider : ElementProvider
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
		/// Get all AutoDisplay keywords associated with an ID.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="TelementList">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">The type of context.</param>
		/// <param name="contextID">For the element provider.</param>
		/// <param name="properties">Unused</param>
		/// <returns>ElementList of Element</returns>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties) 
		{
			// A missing document fails at the guard with the ID in the message, before anything is
			// fetched.
			Document document = Document.FromID(session, contextID);
			Meldanix.Common.Guard.VerifyArgumentNotNull(document, "No Document with ID: " + contextID);
			return GetElements<Telement, TelementList>(session, contextType, document, properties); 
		}

		/// <summary>
		/// Get all of the AutoDisplay keywords that meet criteria.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="TelementList">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">The type of context.</param>
		/// <param name="context">For the element provider.</param>
		/// <param name="properties">Unused</param>
		/// <returns>ElementList of Element</returns>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties) 
		{
			Document document = Get<Document>(context);
			TelementList returnValue = MakeList<TelementList>(session, "Keyword");

			foreach (Meldanix.Common.Core.Keywords.Keyword keyword in document.AutoDisplayKeywords)
			{
				// Auto-display keywords are never localized here, whatever the properties ask for.
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, keyword, returnValue, false);
			}

			return returnValue;
		}

		/// <summary>
		/// Both the plural and singular collection names map to this provider.
		/// </summary>
		private static string[] _collections = new string[] { "autoDisplayKeywords", "autoDisplayKeyword" };
		private static string[] _contexts = new string[] { "Document" };
	}
}
