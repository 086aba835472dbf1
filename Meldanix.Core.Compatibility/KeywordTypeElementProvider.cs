/*
 * Builds a list of keyword-type elements for a named context such as a document, document type,
 * folder type, custom query or external system. The ID overload lowercases the context name, looks
 * up the matching context object by ID and hands it to the object overload. For document type,
 * document, custom query, folder type, global and keyset document type contexts, a failed lookup
 * throws InvalidProgramException. The object overload reads the keyword types from that object and
 * adds one element per type through ElementProviderUtility. The "None" and empty contexts take no
 * object and list every keyword type of the session's data source, and an unrecognised context
 * name yields an empty list.
 */
using System;
using Meldanix.Common;
using Meldanix.Keywords;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="KeywordType"/> objects. 
	/// </summary>
	internal class KeywordTypeElementProvider : ElementProvider
	{
		/// <summary>
		/// The collection name this provider serves.
		/// </summary>
		private static string[] _collections = { "KeywordType" };
		/// <summary>
		/// Context names this provider advertises. Both overloads compare against
		/// contextType.ToLowerInvariant(), so the mixed case here does not matter, and String.Empty
		/// is listed so that callers passing an empty context are accepted.
		/// </summary>
		private static string[] _contexts = { "Document", "DocumentType", "CustomQuery", "None", String.Empty, "FolderType", "GlobalDocumentType", "KeysetDocumentType", "ExternalSystem" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		/// <summary>
		/// Turns a context ID into a context object and delegates to the object overload, so
		/// keyword types are read in one place only.
		/// </summary>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			// Lowercasing makes the match case-insensitive: "GlobalDocumentType" and
			// "globaldocumenttype" both reach the same branch.
			switch (contextType.ToLowerInvariant())
			{
				case "documenttype":
					// Looks the document type up through the session, whereas the global document
					// type branch below looks it up through the data source name.
					DocumentType docType = DocumentType.GetDocumentTypes(session).Find(contextID);
					if (docType == null)
					{
						throw new InvalidProgramException("DocumentType does not exist with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, docType, properties);

				case "document":
					Document document = Document.FromID(session, contextID);
					if (document == null)
					{
						throw new InvalidProgramException("Document does not exist with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, document, properties);

				case "customquery":
					CustomQuery customQuery = CustomQuery.GetCustomQueries(session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate).Find(contextID);
					if (customQuery == null)
					{
						throw new InvalidProgramException("CustomQuery does not exist with ID: " + contextID.ToString());
					}
					return GetElements<Telement, TelementList>(session, contextType, customQuery, properties);
				case "none":
				case "":
					// No context object is loaded for these contexts, so contextID is ignored and
					// null is passed on; the object overload does not read the context for them.
					return GetElements<Telement, TelementList>(session, contextType, null, properties);

				case "foldertype":
					FolderType folderType = FolderType.GetFolderTypes(session).Find(contextID);
					if (folderType == null)
						throw new InvalidProgramException("FolderType does not exist with ID: " + contextID.ToString());
					return GetElements<Telement, TelementList>(session, contextType, folderType, properties);

				case "globaldocumenttype":
					{
						// Uses the data source name rather than the session to fetch the document
						// type collection; the object overload treats the result the same way as a
						// plain document type.
						DocumentType globalDocType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(contextID);
						if (globalDocType == null)
						{
							throw new InvalidProgramException("DocumentType does not exist with ID: " + contextID.ToString());
						}
						return GetElements<Telement, TelementList>(session, contextType, globalDocType, properties);
					}

				case "keysetdocumenttype":
					{
						// Same lookup as the plain document type branch; only the context name
						// passed on differs, and the object overload reads both the same way.
						DocumentType keysetDocType = DocumentType.GetDocumentTypes(session).Find(contextID);
						if (keysetDocType == null)
						{
							throw new InvalidProgramException("DocumentType does not exist with ID: " + contextID.ToString());
						}
						return GetElements<Telement, TelementList>(session, contextType, keysetDocType, properties);
					}

				case "externalsystem":
					{
						// The object overload needs properties with a DocumentType set for this
						// context, because keyword types are fetched per external system and
						// document type pair.
						ExternalSystem extSystem = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName).ExternalSystems.Find(contextID);
						return GetElements<Telement, TelementList>(session, contextType, extSystem, properties);
					}

				default:
					// An unrecognised context name is not an error here; it produces an empty
					// "KeywordType" list.
					return MakeList<TelementList>(session, "KeywordType");
			}
		}

		/// <summary>
		/// Reads keyword types from an already resolved context object and wraps each one as an
		/// element; the context must be of the type each branch expects, as fetched through Get.
		/// </summary>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// The list is created before the switch so that a context name with no branch still
			// returns an empty, initialised list.
			TelementList elements = MakeList<TelementList>(session, "KeywordType");
			switch (contextType.ToLowerInvariant())
			{
				// Plain and global document types are both DocumentType objects and are read
				// identically.
				case "documenttype":
				case "globaldocumenttype":
					DocumentType docType = Get<DocumentType>(context);
					foreach (KeywordType type in docType.KeywordTypes)
					{
						// The owning document type is passed along with each keyword type; the
						// custom query, none and external system branches pass no owner.
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements, docType);
					}
					break;
				case "document":
					// A document contributes the keyword types of its document type, not of the
					// document itself.
					DocumentType docType2 = Get<Document>(context).DocumentType;
					foreach (KeywordType type in docType2.KeywordTypes)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements, docType2);
					}
					break;
				case "customquery":
					CustomQuery customQuery = Get<CustomQuery>(context);
					foreach (KeywordType type in customQuery.GetKeywordTypes())
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements);
					}
					break;
				case "none":
				case "":
					// Lists every keyword type of the data source, unfiltered by any document or
					// folder.
					foreach (KeywordType type in KeywordType.GetKeywordTypes(session.DataSourceName))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements);
					}
					break;
				case "foldertype":
					FolderType folderType = Get<FolderType>(context);
					foreach (KeywordType type in folderType.KeywordTypes)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements, folderType);
					}
					break;
				case "keysetdocumenttype":
					DocumentType keysetDocType = Get<DocumentType>(context);
					foreach (KeywordType type in keysetDocType.KeywordTypes)
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements, keysetDocType);
					}
					break;
				case "externalsystem":
					// Both guards run before any lookup, so a missing properties object or a
					// missing DocumentType fails here instead of partway through the loop.
					Guard.VerifyArgumentNotNull(properties, "No properties specified when required");
					Guard.VerifyArgumentNotNull(properties.DocumentType, "No Document Type specified.");

					ExternalSystemManager extSystemMgr = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName);
					ExternalSystem extSys = Get<ExternalSystem>(context);

					// Keyword types are fetched for the pair (external system ID,
					// properties.DocumentType.ID) and come back as ExternalSystemKeywordType
					// items.
					foreach (ExternalSystemKeywordType type in extSystemMgr.GetKeywordTypes(extSys.ID, properties.DocumentType.ID))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, type, elements);
					}
					break;
			}

			// Returns an empty list for any context name not handled above.
			return elements;
		}
	}
}
