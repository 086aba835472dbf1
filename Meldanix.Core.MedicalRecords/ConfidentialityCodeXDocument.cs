using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using FenteLor;
using Meldanix.Core.Audit;
using Meldanix.Core.Healthcare;
using DocumentLogItem = Meldanix.Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Data Object for mrconfcodexitem, lists Confidentiality Codes Applied for a particular document
	/// </summary>
	public class ConfidentialityCodeXDocument : CoreDataObjectContainerDataSourceBased<mrconfcodexitemdata>
	{
		/// <summary>
		/// ID of the Confidentialty code applied
		/// </summary>
		public long ConfidentialityCodeID
		{
			// Identifies the row together with DocumentID; UpdateConfidentialityCodes matches
			// existing rows against requested codes by this value alone.
			get { return this.dataObject.confcodenum; }
			set { this.dataObject.confcodenum = value; }
		}

		/// <summary>
		/// ID of the Document the code is applied to
		/// </summary>
		public long DocumentID
		{
			get { return this.dataObject.itemnum; }
			set { this.dataObject.itemnum = value; }
		}

		/// <summary>
		/// Indicates if the code has been manually applied by a user
		/// </summary>
		public bool IsAdminApplied
		{
			// Only the AdminApplied bit is tested, so other bits in flags do not affect the
			// result.
			get { return FlagUtility.IsFlagSet(this.dataObject.flags, DocumentConfidentialityCodeType.AdminApplied); }
			// The assigned value is ignored: the AdminApplied bit is always set to true, even when
			// the property is assigned false.
			set { this.dataObject.flags = FlagUtility.SetFlag(this.dataObject.flags, DocumentConfidentialityCodeType.AdminApplied, true); }
		}

		/// <summary>
		/// Indicates if the code has been automatically applied via a keyword
		/// </summary>
		public bool IsAutomaticallyApplied
		{
			// Write-only. Any assignment, true or false, zeroes every flag bit, which also clears
			// AdminApplied.
			set { this.dataObject.flags = 0; }
		}

		/// <summary>
		/// Get list of the non-admin applied confidentiality codes for a specific document
		/// </summary>
		/// <param name="dataSourceName">dataSource name for the control document is in</param>
		/// <param name="documentID">Document ID(ItemTable.ItemNum)</param>
		/// <returns>A <see cref="ConfidentialityCodeXDocumentList"/> list containing the confidentiality codes applied to the document</returns>
		internal static ConfidentialityCodeXDocumentList GetNonAdminAppliedConfidentialityCodesByDocumentID(string dataSourceName, long documentID)
		{
			var logItem = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);

			return logItem.GetAllNonAdminAppliedCodesByDocumentID(documentID);
		}

		/// <summary>
		/// Get list of all confidentiality codes for specified documents
		/// </summary>
		/// <param name="dataSourceName">dataSource name for the document</param>
		/// <param name="documentIDs">The documents' IDs(mrconfcodexitem.itemnum) for which to fetch the codes</param>
		/// <returns>A <see cref="ConfidentialityCodesByDocumentID"/> dictionary containing the relationship</returns>
		internal static ConfidentialityCodesByDocumentID GetAllConfidentialityCodesByDocumentIDs(string dataSourceName, IEnumerable<long> documentIDs)
		{
			var logItem = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);

			return logItem.GetAllConfidentialityCodesByDocumentIDs(documentIDs);
		}

		/// <summary>
		/// Gets the Confidentiality codes applied to the documents that are the specified patient's
		/// </summary>
		/// <param name="dataSourceName">dataSource name for the document</param>
		/// <param name="mpiID">The patient's master patient index</param>
		/// <returns>A <see cref="ConfidentialityCodesByDocumentID"/> dictionary containing the relationship</returns>
		internal static ConfidentialityCodesByDocumentID GetConfidentialityCodesByMasterPatientIndex(string dataSourceName, long mpiID)
		{
			var logItem = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);

			return logItem.GetConfidentialityCodesByMasterPatientIndex(mpiID);
		}

		/// <summary>
		/// Get list of the confidentiality codes that have been applied to a specific document
		/// </summary>
		/// <param name="dataSourceName">dataSource name for the control document is in</param>
		/// <param name="documentID">Document ID(ItemTable.ItemNum)</param>
		/// <returns>A <see cref="ConfidentialityCodeXDocumentList"/> list containing the confidentiality codes applied to the document</returns>
		internal static ConfidentialityCodeXDocumentList GetConfidentialityCodesByDocumentID(string dataSourceName, long documentID)
		{
			var logItem = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);

			return logItem.GetConfidentialityCodesByDocumentID(documentID);
		}

		/// <summary>
		/// Updates the confidentiality codes that are applied to a particular document
		/// </summary>
		/// <param name="session">The <see cref="Session"/> from which this request is being made</param>
		/// <param name="documentID">The document to update code for</param>
		/// <param name="confidentialityCodeIDs">The list of confidentiality codeIDs to apply code for</param>
		internal static void UpdateConfidentialityCodes(Session session, long documentID, IEnumerable<long> confidentialityCodeIDs)
		{
			// The privilege check runs before any read or write, so a caller without the privilege
			// changes nothing and gets an ArgumentException.
			const string _UPDATE_ConfidentialityCodes = "Insufficient privilege to modify confidentiality codes.";

			if (!Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.ModifyConfidentialityCodes))
			{
				throw new System.ArgumentException(_UPDATE_ConfidentialityCodes);
			}

			var dataSource = session.DataSourceName;

			//Make sure we string out the 0 (no codes) option if its in there.
			var selectedCodes = new HashSet<long>();

			// Codes of 0 or below are dropped, so a request of {0} means "no codes" and removes
			// every existing code. The HashSet also collapses duplicates, for example {3, 3, 0}
			// becomes {3}.
			selectedCodes.AddRange(confidentialityCodeIDs.Where(c => c > 0));

			var dataAccess = new ConfidentialityCodeXDocumentDataAccess(dataSource);
			// Existing codes include both admin-applied and keyword-applied rows, so a
			// keyword-applied code not in the selection is removed as well.
			var existingCodes = GetConfidentialityCodesByDocumentID(session.DataSourceName, documentID);

			// codesToRemove is a lazy query. Each later enumeration re-runs Except over
			// existingCodes and selectedCodes, so both must stay unchanged until the audit entries
			// are written.
			var codesToRemove = existingCodes.Select(cc => cc.ConfidentialityCodeID).Except(selectedCodes);
			foreach (var codeToRemove in codesToRemove)
			{
				dataAccess.RemoveCodeFromDocument(codeToRemove, documentID);
			}

			// Lazy as well. It reads only existingCodes and selectedCodes, never the table, so
			// inserting rows during the loop does not change what it yields later.
			var codesToAdd = selectedCodes.Where(selectedCodeCodeID => !existingCodes.Any(existingCode => existingCode.ConfidentialityCodeID == selectedCodeCodeID));
			foreach (var codeToAdd in codesToAdd)
			{
				var codeXDoc = new ConfidentialityCodeXDocument();
				codeXDoc.ConfidentialityCodeID = codeToAdd;
				codeXDoc.DocumentID = documentID;
				// New rows from this path are marked admin-applied, which keeps them out of
				// GetNonAdminAppliedConfidentialityCodesByDocumentID and
				// RemoveNonAdminAppliedConfidentialityCodesFromDocument.
				codeXDoc.IsAdminApplied = true;
				dataAccess.Insert(codeXDoc);
			}

			// Audit entries are written only after all removals and inserts. A failure partway
			// leaves data changed without a log. Each removed or added code gets one entry; for
			// example, going from {1, 2} to {2, 5} logs Added 5 and Removed 1.
			if (codesToAdd.HasItems())
			{
				List<DocumentLogItem.Added.ByUser> logItems = new List<DocumentLogItem.Added.ByUser>();
				foreach (var item in codesToAdd)
				{
					var entry = AuditEntry.NewEntry<DocumentLogItem.Added.ByUser>(session);
					entry.DocumentID = documentID;
					entry.ConfidentialityCodeID = item;
					logItems.Add(entry);
				}
				DBAuditBase<mrconfcodelog>.SaveList(logItems, session.DataSourceName);
			}

			if (codesToRemove.HasItems())
			{
				List<DocumentLogItem.Removed.ByUser> removedLogItems = new List<DocumentLogItem.Removed.ByUser>();
				foreach (var removeItem in codesToRemove)
				{
					var removedEntry = AuditEntry.NewEntry<DocumentLogItem.Removed.ByUser>(session);
					removedEntry.DocumentID = documentID;
					removedEntry.ConfidentialityCodeID = removeItem;
					removedLogItems.Add(removedEntry);
				}
				DBAuditBase<mrconfcodelog>.SaveList(removedLogItems, session.DataSourceName);
			}
		}

		/// <summary>
		/// Updates the confidentiality codes that are applied to a particular document due to a deleted keyword
		/// </summary>
		/// <param name="dataSourceName">The dataSource name the document is in</param>
		/// <param name="documentID">The document to update code for</param>
		internal static void RemoveNonAdminAppliedConfidentialityCodesFromDocument(string dataSourceName, long documentID)
		{
			var dataAccess = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);

			dataAccess.RemoveNonAdminAppliedConfidentialityCodesFromDocument(documentID);
		}

		/// <summary>
		/// Updates the confidentiality codes that are applied to a particular document due to a removal of the document
		/// </summary>
		/// <param name="dataSourceName">The dataSource name the document is in</param>
		/// <param name="documentID">The document to update code for</param>
		internal static void RemoveAllConfidentialityCodesFromDocument(string dataSourceName, long documentID)
		{
			var dataAccess = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);

			dataAccess.RemoveAllCodesFromDocument(documentID);
		}

		/// <summary>
		/// Apply the confidentiality keyword and code configuration to the document
		/// </summary>
		/// <param name="dataSourceName">The dataSource name the document is in</param>
		/// <param name="documentID">The document to update code for</param>
		/// <param name="confidentialityCodeID">The code to apply</param>
		internal static void ApplyConfidentialityCodeForKeyword(string dataSourceName, long documentID, long confidentialityCodeID)
		{
			var dataAccess = new ConfidentialityCodeXDocumentDataAccess(dataSourceName);
			var codeXDoc = new ConfidentialityCodeXDocument();
			codeXDoc.ConfidentialityCodeID = confidentialityCodeID;
			codeXDoc.DocumentID = documentID;
			// Keyword-applied rows carry flags = 0, which is how the non-admin queries and the
			// keyword-removal path can tell them apart from user-applied ones.
			codeXDoc.IsAutomaticallyApplied = true;
			// No duplicate check is made before inserting, unlike UpdateConfidentialityCodes.
			dataAccess.Insert(codeXDoc);
		}
	}
}
