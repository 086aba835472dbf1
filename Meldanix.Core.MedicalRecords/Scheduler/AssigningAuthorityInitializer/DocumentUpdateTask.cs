using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.DocLock;
using static Meldanix.DocumentPrivilege;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Guard = Meldanix.Common.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
	// Because we did not know the number of documents to process at any given point, it was determined best to
	// have a processing task for each individual document as it needed to be processed. It is this processing
	// task creation that leads us to having this class.
	/// <summary>
	/// A task for processing a single document in the Assigning Authority Initializer.
	/// </summary>
	internal class DocumentUpdateTask : IProcessingTask
	{
		/// <summary>
		/// trustedSession is not null-checked; it replaces the document's own session, so every
		/// later Document.Session and Session read returns it.
		/// </summary>
		internal DocumentUpdateTask(Session trustedSession, Document document,
			IEnumerable<IAssigningAuthorityMetaData> metaDataList, RootInitializerErrorList rootErrorList)
		{
			Guard.VerifyArgumentNotNull(document, "document");
			Guard.VerifyArgumentNotNull(metaDataList, "metaDataList");
			Guard.VerifyArgumentNotNull(rootErrorList, "rootErrorList");

			document.Session = trustedSession;
			this.Document = document;
			this.MetaDataList = metaDataList;
			this.RootErrorList = rootErrorList;
			this.DocumentUpdated = false;
		}


		#region Properties and Events

		/// <summary>
		/// The document being processed.
		/// </summary>
		public Document Document { get; }

		/// <summary>
		/// Indicates whether or not the document was updated.
		/// </summary>
		/// <remarks>
		/// Documents are not updated if a failure occurs, or if no update is required.  It is possible
		/// this indicator will indicate true if update is required, but the document's file type does
		/// not allow for keyword updates (and therefore, the document is not updated).
		/// </remarks>
		public bool DocumentUpdated { get; private set; }

		/// <summary>
		/// Session of the document.
		/// </summary>
		public Session Session => this.Document.Session;

		// The list of meta data parsed from the configuration file - needed to retrieve the required keyword types.
		private IEnumerable<IAssigningAuthorityMetaData> MetaDataList { get; }

		// The error list - used to determine if a document already has an error. If it does, we skip 
		// processing that document.
		private RootInitializerErrorList RootErrorList { get; }

		#endregion

		#region IProcessingTask members

		/// <summary>
		/// Executes the process for this task.
		/// </summary>
		/// <param name="session">The session.</param>
		public void Process(Session session)
		{
			try
			{
				this.DocumentUpdated = false;
				Guard.VerifyArgumentNotNull(session, "session");

				bool reindex = false;
				// Only metadata entries with ProcessFieldInitialization set are considered, and
				// each one that passes all checks adds its own assigning authority keyword, so a
				// single document can receive several.
				foreach (IAssigningAuthorityMetaData meta in this.MetaDataList.Where(md => md.ProcessFieldInitialization))
				{
					KeywordType assigningAuthorityKwType = KeywordType.FromID(session.DataSourceName, meta.AssigningAuthorityKeywordTypeID);
					// An ID that does not resolve in this data source skips only this metadata
					// entry, not the whole document.
					if (assigningAuthorityKwType == null)
						continue;

					KeywordType primaryKwType = KeywordType.FromID(session.DataSourceName, meta.PrimaryKeywordTypeID);
					if (primaryKwType == null)
						continue;

					// if the document already has an assigning authority keyword type AND a primary keyword type, that it's not blank, no need to explore further - we're gonna skip it
					var assAuthKeywords = this.Document.GetKeywordsOfType(assigningAuthorityKwType);
					// Any non-blank assigning authority value already present means the document
					// needs nothing for this entry; blank values alone do not count as present.
					if (assAuthKeywords != null && assAuthKeywords.Any(kw => !kw.Value.IsBlank))
						continue;

					var primKeywords = this.Document.GetKeywordsOfType(primaryKwType);
					// if the document has no primary keyword values, nothing to do
					if (primKeywords == null || primKeywords.All(kw => kw.Value.IsBlank))
						continue;
					// if the primary id already has an error in our error list, no need to continue.
					if (primKeywords.Any(pk =>
						 this.RootErrorList.Any(re => re.Type == meta.PrimaryIdentifierType
							&& re.IDNumber.Equals(pk.Value.GetNormalizedString(), StringComparison.InvariantCultureIgnoreCase))))
						continue;

					// The keyword is only added in memory here; it reaches storage through the
					// reindex below.
					this.Document.AddKeyword(meta.AssigningAuthorityKeywordTypeID, meta.DefaultAssigningAuthorityValue);
					reindex = true;
				}

				//if no updates are needed at this point, nothing to do here. No need to proceed
				if (reindex == false)
					return; 

				//Update the document
				DocumentStorageProperties properties = new DocumentStorageProperties();
				{
					// The properties are filled before the try, so a failure here is caught only
					// by the outer handler and records no document error.
					properties.DocumentProperties.Document = this.Document;
					properties.DocumentProperties.DocumentType = this.Document.DocumentType;
				}

				StorageProvider storageProvider = new StorageProvider(session);
				try
				{
					// delete an existing document error, if the document had one prior to this execution
					RootInitializerError.DeleteDocumentError(this.Document.ID, session.DataSourceName);

					// There is no way to do what is being done below in its own function. Session security is on two
					// different session objects so it all needs to stay within this one place.
					using (session.Security.OverrideExternalClinicalDocumentLockSecurity(DocumentLockActions.AlterKeywords, DocumentLockActions.AlterFiles))
					using (session.Security.OverrideKeywordSecurityChecks())
					using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReindexDocument))
					{
						storageProvider.ReindexDocument(properties);
						// Set only after the reindex returns without throwing, so any caught
						// failure leaves it false.
						this.DocumentUpdated = true;
					}
				}
				catch (DocumentLockedException ex)
				{
					// The specific exception types must stay ahead of the general catch, otherwise
					// lock and storage failures would be recorded with the None error type.
					ErrorViewerWriter.Write(ex, level: LogLevel.Error);
					HL7Writer.WriteMessage(
						$"Document [{this.Document.ID}] could not have the assigning authority keyword value added due to the document being locked.",
						session.ID, string.Empty, LogLevel.Information);
					RootInitializerError.AddDocumentError(this.Document.ID,
						AssigningAuthorityInitializerDocumentErrorType.LockError, session.DataSourceName);
				}
				catch (DocumentStorageException ex)
				{
					ErrorViewerWriter.Write(ex, level: LogLevel.Error);
					HL7Writer.WriteMessage(
						$"Document [{this.Document.ID}] could not have the assigning authority keyword value added due to the document having an invalid file type.",
						session.ID, string.Empty, LogLevel.Information);
					RootInitializerError.AddDocumentError(this.Document.ID,
						AssigningAuthorityInitializerDocumentErrorType.StorageError, session.DataSourceName);
				}
				catch (Exception ex)
				{
					ErrorViewerWriter.Write(ex, level: LogLevel.Error);
					HL7Writer.WriteMessage(
						$"Document [{this.Document.ID}] could not have the assigning authority keyword value added.",
						session.ID, string.Empty, LogLevel.Information);
					RootInitializerError.AddDocumentError(this.Document.ID,
						AssigningAuthorityInitializerDocumentErrorType.None, session.DataSourceName);
				}
			}
			catch (Exception ex)
			{
				// Catches a null session and any failure while reading keywords or deleting the
				// prior error; these are only logged, and DocumentUpdated stays false.
				ErrorViewerWriter.Write(ex, level: LogLevel.Error);
			}
		}

		#endregion
	}
}
