/*
 * Returns the markup page data of a compound document as a one-element list. The ID overload loads
 * the document by ID, guards it against null and, for the "compounddocument" context only, passes
 * it to the object overload. The object overload casts the context to CompositeDocument and wraps
 * its MarkUpData as a single element. Any other context name throws InvalidOperationException in
 * either overload.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="PageDataList"/> objects. 
	/// </summary>
	internal class MarkupDataElementProvider : ElementProvider
	{
		/// <summary>
		/// Collection name served by this provider.
		/// </summary>
		private static string[] _collections = { "markupdata" };
		private static string[] _contexts = { "CompoundDocument" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override Telementlist GetElements<Telement, Telementlist>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			Telementlist elements = new Telementlist();
			// The document is loaded before the context name is checked, so a missing document is
			// reported by the guard even when the context name is also invalid.
			CompositeDocument document = CompositeDocument.FromID(session, contextID, false, true);

			Guard.VerifyArgumentNotNull(document, "No document exists for ID: " + contextID.ToString());

			switch (contextType.ToLowerInvariant())
			{
				case "compounddocument":
					{
						return GetElements<Telement, Telementlist>(session, contextType, document, properties);
					}
			}

			throw new InvalidOperationException("ContextType is not valid: " + contextType);
		}

		internal override Telementlist GetElements<Telement, Telementlist>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			Telementlist list = new Telementlist();

			// A plain cast, so a context object of any other type throws InvalidCastException
			// before the switch runs.
			CompositeDocument document = (CompositeDocument)context;

			switch (contextType.ToLowerInvariant())
			{
				case "compounddocument":
					{
						PageDataList markupData = document.MarkUpData;
						// The whole PageDataList becomes one element; it is not split per page.
						ElementProviderUtility<Telement, Telementlist>.CreateElement(session, markupData, list);
						break;
					}

				default:
					// Unlike the keyword and note type providers, an unknown context is an error
					// here rather than an empty list.
					throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}

			return list;
		}
	}
}
