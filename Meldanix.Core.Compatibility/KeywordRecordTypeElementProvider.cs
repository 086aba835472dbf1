/*
 * Lists keyword groups (keyword record types) for seven kinds of context. The ID overload resolves
 * the ID into the matching object from data source lists, Document.FromID or Folder.FromID, or the
 * custom query list. It throws InvalidOperationException when nothing is found and passes the
 * object to the object overload. The object overload checks the context through Guard and adds one
 * element per group. It passes the owning document type or folder type as the container where
 * there is one, and null otherwise. Any context name outside the seven throws in both overloads.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	internal class KeywordRecordTypeElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"keywordGroupInformation"};
		/// <summary>
		/// Stored in mixed case but matched after ToLowerInvariant, so callers may use any casing.
		/// </summary>
		private static string[] _contexts = new string[]{"KeywordGroup", "DocumentType", "Document", "FolderType", "Folder", "CustomQuery", "AllKeywordGroups"};

		internal override string[] CollectionTypes
		{
			get
			{
				return KeywordRecordTypeElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return KeywordRecordTypeElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "keywordgroup":
			{
				// Searches the data source's full group list by ID; a null result is turned into
				// the exception below.
				KeywordRecordType keywordRecordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(contextID);
				if (keywordRecordType == null)
				{
					throw new InvalidOperationException("Failed to find specified keyword group with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, keywordRecordType, properties);
			}
			case "documenttype":
			{
				DocumentType documentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(contextID);
				if (documentType == null)
				{
					throw new InvalidOperationException("Failed to find specified document type with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, documentType, properties);
			}
			case "document":
			{
				Document document = Document.FromID(session, contextID);
				if (document == null)
				{
					throw new InvalidOperationException("Failed to find specified document with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, document, properties);
			}
			case "foldertype":
			{
				FolderType folderType = FolderType.GetFolderTypes(session.DataSourceName).Find(contextID);
				if (folderType == null)
				{
					throw new InvalidOperationException("Failed to find specified folder type with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, folderType, properties);
			}
			case "folder":
			{
				Folder folder = Folder.FromID(session, contextID);
				if (folder == null)
				{
					throw new InvalidOperationException("Failed to find specified folder with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, folder, properties);
			}
			case "customquery":
			{
				// Custom queries are loaded with AllCustomQueriesCallbackDelegate before the ID is
				// searched.
				CustomQuery customQuery = CustomQuery.GetCustomQueries(session, CustomQuery.AllCustomQueriesCallbackDelegate).Find(contextID);
				if (customQuery == null)
				{
					throw new InvalidOperationException("Failed to find specified custom query with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, customQuery, properties);
			}
			case "allkeywordgroups":
				// Needs no lookup, so the ID is ignored and a null context goes to the object
				// overload.
				return this.GetElements<Telement, TelementList>(session, contextType, null, properties);
			default:
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// Every element is created into this one list, named KeywordGroup.
			TelementList result = ElementProvider.MakeList<TelementList>(session, "KeywordGroup");
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "keywordgroup":
			{
				KeywordRecordType keywordRecordType = (KeywordRecordType)context;
				// Guard rejects a null context, which can arrive when a caller uses this overload
				// directly.
				Guard.VerifyArgumentNotNull<KeywordRecordType>(keywordRecordType, "KeywordRecordType");
				// A single group has no owning container, so null is passed.
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecordType, result, (IKeywordTypeContainer)null);
				break;
			}
			case "documenttype":
			{
				DocumentType documentType = (DocumentType)context;
				Guard.VerifyArgumentNotNull<DocumentType>(documentType, "DocumentType");
				// Each group of the document type is added with the document type as its
				// container.
				foreach (KeywordRecordType keywordRecordType2 in documentType.KeywordRecordTypes)
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecordType2, result, documentType);
				}
				break;
			}
			case "document":
			{
				Document document = (Document)context;
				Guard.VerifyArgumentNotNull<Document>(document, "Document");
				// A document is listed through its document type, so two documents of one type
				// give the same groups.
				DocumentType documentType2 = document.DocumentType;
				foreach (KeywordRecordType keywordRecordType3 in documentType2.KeywordRecordTypes)
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecordType3, result, documentType2);
				}
				break;
			}
			case "foldertype":
			{
				FolderType folderType = (FolderType)context;
				Guard.VerifyArgumentNotNull<FolderType>(folderType, "FolderType");
				foreach (KeywordRecordType keywordRecordType4 in folderType.KeywordRecordTypes)
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecordType4, result, folderType);
				}
				break;
			}
			case "folder":
			{
				Folder folder = (Folder)context;
				Guard.VerifyArgumentNotNull<Folder>(folder, "Folder");
				// Likewise, a folder's groups come from its folder type, which is passed as the
				// container.
				FolderType folderType2 = folder.FolderType;
				foreach (KeywordRecordType keywordRecordType5 in folderType2.KeywordRecordTypes)
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecordType5, result, folderType2);
				}
				break;
			}
			case "customquery":
			{
				CustomQuery customQuery = (CustomQuery)context;
				Guard.VerifyArgumentNotNull<CustomQuery>(customQuery, "CustomQuery");
				// A custom query yields exactly one element, the group returned by
				// GetKeywordRecordType, with no container.
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, customQuery.GetKeywordRecordType(), result, (IKeywordTypeContainer)null);
				break;
			}
			case "allkeywordgroups":
			{
				// Adds every group in the session's data source, each without a container.
				foreach (KeywordRecordType keywordRecordType6 in KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName))
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecordType6, result, (IKeywordTypeContainer)null);
				}
				break;
			}
			default:
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
			return result;
		}
	}
}
