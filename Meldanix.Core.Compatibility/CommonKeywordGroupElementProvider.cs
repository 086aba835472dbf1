using System;

using Meldanix;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Element Provider for Document Type Group Keyword Type Groups
	/// </summary>
	class CommonKeywordGroupElementProvider : ElementProvider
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
		/// Get all Common Keyword Type Groups associated with an ID.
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
			TelementList returnValue = MakeList<TelementList>(session, "KeywordGroup");
			string type = contextType.ToLowerInvariant();

			// Any context type other than documentTypeGroup yields an empty list instead of an
			// error.
			if (type == "documenttypegroup")
			{
				// A context of another type throws InvalidCastException, and a null context throws
				// NullReferenceException, since no guard runs here.
				Meldanix.Common.Core.Keywords.KeywordRecordTypeList rtList = ((DocumentTypeGroup)context).GetKeywordRecordTypes(session);
				// A null record-type list is treated as having no groups.
				if (rtList != null)
				{
					foreach (Meldanix.Common.Core.Keywords.KeywordRecordType rt in rtList)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, rt, returnValue);
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Get all Common Keyword Type Groups associated with an ID.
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
			// This list is never initialized and is returned as is for any other context type.
			TelementList returnValue = new TelementList();
			string type = contextType.ToLowerInvariant();

			if (type == "documenttypegroup")
			{
				DocumentTypeGroup docTypeGroup = DocumentTypeGroup.GetDocumentTypeGroups(session).Find(contextID);
				Meldanix.Common.Guard.VerifyArgumentNotNull(docTypeGroup, "Document Type Group not found: " + contextID);
				returnValue = GetElements<Telement, TelementList>(session, contextType, docTypeGroup, properties);
			} 
			return returnValue;
		}

		private static string[]
			_collections = new string[] { "commonKeywordGroupInformation" },
			_contexts = new string[] { "documentTypeGroup" };
	}
}
