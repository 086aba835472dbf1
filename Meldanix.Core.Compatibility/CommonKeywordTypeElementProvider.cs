using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Public;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Element Provider for Document Type Group Keyword Types
	/// </summary>
	class CommonKeywordTypeElementProvider : ElementProvider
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
		/// Get all Common Keyword Types associated with an object.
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
			TelementList returnValue = new TelementList();
			string type = contextType.ToLowerInvariant();

			if (type == "documenttypegroup")
			{
				DocumentTypeGroup dtg = (DocumentTypeGroup)context;

				// Stays null until the first document type has been seen; a group without document
				// types therefore produces no elements.
				HashSet<KeywordTypeHash> ktSet = null;

				//For each Document Type
				foreach (DocumentType dt in dtg.GetDocumentTypes(session))
				{
					HashSet<KeywordTypeHash> tempSet = new HashSet<KeywordTypeHash>();

					//Add all of the Keyword Types from the current Document Type to a hashset
					foreach (KeywordType kt in dt.KeywordTypes)
					{
						KeywordTypeHash hashObject;
						hashObject.KeywordType = kt;
						hashObject.DocumentType = dt;
						// Entries are equal by keyword type ID alone, so one keyword type appears
						// once per document type.
						tempSet.Add(hashObject);
					}

					if (ktSet == null)
					{
						//This is the first DocumentType
						ktSet = tempSet;
					}
					else
					{
						//NOT the first Document Type --- remove all Keyword Types that are not also in the new One
						ktSet.IntersectWith(tempSet);
					}
				}

				if (ktSet != null)
				{
					//Create Common Keywords for all KeywordTypeHash structs that remain in the hashset
					foreach (KeywordTypeHash commonKeywordType in ktSet)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, commonKeywordType.KeywordType, returnValue, commonKeywordType.DocumentType);
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Get all Common Keyword Types associated with an id.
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
			_collections = new string[] { "commonKeywordType" },
			_contexts = new string[] { "documentTypeGroup" };

		/// <summary>
		/// Equality and hashing use only KeywordType.ID, so the DocumentType member does not affect
		/// set membership.
		/// </summary>
		private struct KeywordTypeHash : IEquatable<KeywordTypeHash>
		{
			internal KeywordType KeywordType;
			internal DocumentType DocumentType;
			public override int GetHashCode() { return KeywordType.ID.GetHashCode(); }
			public override bool Equals(object obj) { return Equals((KeywordTypeHash)obj); }
			public bool Equals(KeywordTypeHash other) { return KeywordType.ID == other.KeywordType.ID; }
		}
	}
}
