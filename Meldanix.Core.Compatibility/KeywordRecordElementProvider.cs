/*
 * Lists keyword records for a document or folder and writes an audit entry when security-masked
 * keywords are shown unmasked. The ID overload loads the Document or Folder and hands it to the
 * object overload. There, a document context gives either the records filtered for the session and
 * document type, or all of the document's records. Empty instance-data records are skipped, and
 * with ForceSecurityMask.Unmask each masked keyword type shown is logged. A folder context adds
 * every record with no filtering or auditing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Core.Compatibility
{
	internal class KeywordRecordElementProvider : ElementProvider
	{
		private static string[] _collections = new string[]{"keywordRecordInformation"};
		private static string[] _contexts = new string[]{"Document", "ArchivalPanelDoc", "Folder"};

		internal override string[] CollectionTypes
		{
			get
			{
				return KeywordRecordElementProvider._collections;
			}
		}

		internal override string[] ContextTypes
		{
			get
			{
				return KeywordRecordElementProvider._contexts;
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			string lowerInvariant = contextType.ToLowerInvariant();
			switch (lowerInvariant)
			{
			case "document":
			case "archivalpaneldoc":
			{
				Document document = Document.FromID(session, contextID);
				if (document == null)
				{
					// A missing document raises InvalidProgramException, while a missing folder
					// raises InvalidOperationException.
					throw new InvalidProgramException("Document does not exist with ID: " + contextID.ToString());
				}
				return this.GetElements<Telement, TelementList>(session, contextType, document, properties);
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
			default:
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Meldanix.Core.Session session, string contextType, object context, ElementProviderProperties properties)
		{
			TelementList result = ElementProvider.MakeList<TelementList>(session, "KeywordRecord");
			bool localize = false;
			// Without properties, values are not localized and masking keeps its default.
			ForceSecurityMask blockMasked = ForceSecurityMask.Default;
			if (properties != null)
			{
				localize = properties.LocalizeKeywordValue;
				blockMasked = properties.BlockMasked;
			}
			string lower = contextType.ToLower();
			IEnumerable<KeywordRecord> enumerable;
			Document document;
			switch (lower)
			{
			case "document":
			case "archivalpaneldoc":
			{
				document = (Document)context;
				// Only "document" asks the records for the session's list against the document
				// type; "archivalpaneldoc" takes every record of the document.
				if (contextType.ToLower() == "document")
				{
					enumerable = ((KeywordContainerCore<itemdata>)document).KeywordRecords.GetRecordListForSession(session, document.DocumentType);
				}
				else
				{
					enumerable = ((KeywordContainerCore<itemdata>)document).KeywordRecords;
				}
				break;
			}
			case "folder":
			{
				foreach (KeywordRecord element in ((KeywordContainerCore<folder>)(Folder)context).KeywordRecords)
				{
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, element, result, localize, blockMasked);
				}
				// Returns here, so folder records skip the empty-record filter and the audit
				// logging below.
				return result;
			}
			default:
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
			foreach (KeywordRecord keywordRecord in enumerable)
			{
				// A record is kept unless its type stores instance data and it has no keywords.
				// For example, an InstanceData record with 0 keywords is skipped, one with 2
				// keywords is kept, and a record of any other storage type is kept even when
				// empty.
				if (keywordRecord.KeywordRecordType.Type != KeywordStorageType.InstanceData || keywordRecord.Keywords.Count >= 1)
				{
					if (blockMasked == ForceSecurityMask.Unmask)
					{
						// Distinct works within one record only. A record with two masked keywords
						// of type 7 logs type 7 once, but another record with a type 7 keyword
						// logs type 7 again.
						IEnumerable<long> maskedKeywordTypeIds = keywordRecord.Keywords.Cast<Keyword>()
							.Where(kw => kw.KeywordType.IsSecurityMasked)
							.Select<Keyword, long>(kw => kw.KeywordType.ID)
							.Distinct();
						foreach (long current in maskedKeywordTypeIds)
						{
							// Logging happens before the element is created, and only for document
							// contexts, since document is assigned only in that branch.
							KeywordRecordElementProvider.LogUnmaskedSecurityKeywordType(session, document, current);
						}
					}
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecord, result, localize, blockMasked);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a DocumentKeywordSecurityMaskedViewed audit entry naming the document and the
		/// keyword type ID, then saves it at once. It is called once per distinct masked type per
		/// record.
		/// </summary>
		private static void LogUnmaskedSecurityKeywordType(Meldanix.Core.Session session, Document document, long keywordTypeId)
		{
			DocumentKeywordSecurityMaskedViewed entry = AuditEntry.NewEntry<DocumentKeywordSecurityMaskedViewed>(session);
			entry.Document = document;
			entry.KeywordTypeID = keywordTypeId;
			entry.Save();
		}
	}
}
