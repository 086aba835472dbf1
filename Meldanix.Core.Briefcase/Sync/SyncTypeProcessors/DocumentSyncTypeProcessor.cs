/*
 * Syncs documents to an offline database. The query step picks one document by ID, or every
 * document in all document type groups, and keeps only those CanSyncDocument accepts for the field
 * application. Building a document first marks it for synchronization and then uses the returned
 * revision number. Its dependencies bring the document type when the factory lacks it, along with
 * cross-referenced documents and link records, the pages and notes of the latest revision's
 * default rendition, keywords, form instance data, and signature instances with their image
 * documents. The static keyword helpers let other code produce the same DocumentKeyword objects.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Signatures;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Logging;
using Document = Meldanix.Core.Document;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class DocumentSyncTypeProcessor : AbstractSyncTypeProcessor<Document, DocumentDataObject>
	{
		public DocumentSyncTypeProcessor() : base(WrappedObjectType.Document)
		{
		}

		public override bool ShouldBeCached
		{
			get { return true; }
		}

		protected override DocumentDataObject InnerBuildDisconnectedObject(SyncQuery query, Document document)
		{
			// Marking has to run before MakeDisconnected, because the revision number it returns
			// for this factory's offline database ID is passed into the disconnected document.
			long revisionNum = Meldanix.Core.Disconnected.OfflineDocumentUtility.MarkDocumentForSynchronization(this.Session, document, this.Factory.OfflineDatabaseId);
			return document.MakeDisconnected(revisionNum, this.Session);
		}

		protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, Document document)
		{
			// The document type is yielded only when ExistingDocumentTypeExists returns false for
			// its ID, so a type the factory already reports is not sent again.
			if (! this.Factory.ExistingDocumentTypeExists(document.DocumentTypeID))
			{
				// include the DocumentType
				yield return document.DocumentType;
			}
		}

		protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, Document document)
		{
			// Because this method is an iterator, this check and everything below it run only when
			// the caller starts enumerating, not when the method is called.
			if (document == null)
			{ yield break; }

            // Cross references are included only when a field application exists, its document
            // types contain this document's type, and that entry has IncludeCrossReferences set;
            // if any of these is missing, the flag stays false.
            bool includeDocxRefs = false;
            FieldApplication fapp = Factory.GetFieldApplication(query);
            if (fapp != null)
            {
                FieldDocumentType ft = fapp.GetDocumentTypes(Session).Find(document.DocumentTypeID);
                if (ft != null)
                {
                    includeDocxRefs = ft.IncludeCrossReferences;
                }
            }

            if (includeDocxRefs)
			{
				// include the Document Cross References
				DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);
				// The results object is disposed when enumeration leaves this using block, which
				// also happens when the caller stops early and disposes the enumerator.
				using (CrossReferenceResults crResults = dataProvider.CrossReference(document))
				{
					foreach (CrossReferenceResult crResult in crResults)
					{
						Document ddd = crResult.Document;
						// A target that fails CanSyncDocument is not yielded itself, but the cross
						// reference record below is still produced for it.
						if (CanSyncDocument(Factory.GetFieldApplication(query), ddd))
						{
							// The target's document type is yielded, wrapped as an instance, ahead
							// of the target document itself.
							yield return new Meldanix.Core.Briefcase.Sync.Wrapper.ObjectWrapper(ddd.DocumentType, Meldanix.Core.Briefcase.Sync.Wrapper.ObjectWrapper.WrapperOptions.AsInstance);
							yield return ddd;
						}

						// doing a check here to prevent duplication
						if (! this.Factory.ExistingCrossReferenceExists(document.ID, ddd.ID))
						{
							// Link records carry only the two remote document IDs, and a source
							// and target pair that ExistingCrossReferenceExists already reports is
							// skipped.
							var cr = new Meldanix.Disconnected.Core.CrossReference()
							{
								RemoteSourceDocumentID = document.ID,
								RemoteTargetDocumentID = ddd.ID
							};
							yield return cr;
						}
					}
				}
			}

			// Falls back to -1 when there is no field application.
			long faID = fapp != null ? fapp.ID : -1;
			FieldApplicationSetting fappSetting = FieldApplicationSetting.GetSetting(this.Session, faID, FieldApplicationSettingType.UnityFormsFormTemplate.ToString());

			// only sync the most recent of each revision type
			using (var overRide = Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>()
			{
				DocumentPrivilege.ReadLast,
				DocumentPrivilege.ViewConvert
			}))
			{
				// The privilege override stays in force across each yield, so it is active while
				// the caller handles every page and note, and it is disposed once enumeration
				// moves past this block.
				foreach (var page in document.DefaultRenditionOfLatestRevision.Pages)
				{
					yield return page;
				}

				foreach (var note in document.DefaultRenditionOfLatestRevision.Notes)
				{
					yield return note;
				}
			}

			// Every keyword in every keyword record is emitted as a DocumentKeyword, followed by
			// that keyword's currency format.
			foreach (KeywordRecord kwRecord in document.KeywordRecords)
			{
				foreach (Meldanix.Common.Core.Keywords.Keyword kw in kwRecord.Keywords)
				{
					yield return BuildDisconnectedKeyword(document, kwRecord, kw);
					yield return kw.CurrencyFormat;
				}
			}

			// Forms Attachment
			using (var overRide = Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>()
			{
				DocumentPrivilege.ReadLast,
				DocumentPrivilege.ViewConvert
			}))
			{
				// The enum values are cast to int and then to long so they can be compared with
				// the rendition's long FileTypeID; only these two file types go through the form
				// instance lookup.
				if (document.DefaultRenditionOfLatestRevision.FileTypeID == (long)(int)FileTypes.BriefcaseForm || document.DefaultRenditionOfLatestRevision.FileTypeID == (long)(int)FileTypes.SandboxWithTheme)
				{
					// Form Render
					var formTemplateRepo = new Meldanix.Core.Forms.FormTemplateRepository(Session);
					var fiData = Common.Forms.FormInstanceData.GetDocumentInstanceData(document.ID);
					// When no instance is found, neither the instance data nor the template
					// wrapper is yielded.
					Common.Forms.UnityFormInstance instance = formTemplateRepo.GetFormInstance(fiData);

					if (instance != null)
					{
						// Pairs the document ID with the template's ID and revision number, marked
						// as a document instance type covering all item types.
						var instanceData = new Meldanix.Disconnected.Core.UnityForms.UnityFormInstanceDataObject()
						{
							ufformnum = instance.Template.ID,
							formrevnum = instance.Template.RevisionNum,
							RemoteDocumentID = document.ID,
							ufinstancetype = (long)Common.Forms.FormInstanceType.Document,
							ufitemtype = (long)Common.Forms.ItemType.All
						};
						yield return instanceData;

						// Note that this isn't technically an immediate instance or config dependency
						// We need it, though, to ensure the AttachmentRenderer sync type processor has a Form it can properly
						// determine the current route status of.  That said, we should sync this regardless.
						yield return new Meldanix.Core.Briefcase.Sync.Wrapper.ObjectWrapper(instance.Template, Meldanix.Core.Briefcase.Sync.Wrapper.ObjectWrapper.WrapperOptions.AsInstance);
					}
				}
			}

			// A signature data access object is created for this session's data source and is
			// queried under the same privilege override used for the pages.
			var signManager = SignatureDataAccessRegistry.Instance.GetService().Create(Session.DataSourceName);
			using (var overRide = Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>()
				{
					DocumentPrivilege.ReadLast,
					DocumentPrivilege.ViewConvert
				}))
			{
                // Signature instances are looked up by the document ID and by the revision ID and
                // file type of the latest revision's default rendition.
                foreach (FenteLor.signatureinstance signature in signManager.GetSignatureInstancesByDocumentForSync(document.ID, document.DefaultRenditionOfLatestRevision.RevisionID,
                                                                document.DefaultRenditionOfLatestRevision.FileTypeID))
                {
                    // Fields are copied one to one; siginstnum fills both RemoteID and siginstnum,
                    // while itemnum becomes the signed document ID and sigitemnum becomes the
                    // signature image document ID.
                    yield return new SignatureInstanceDataObject
                    {
                        RemoteID = signature.siginstnum,
                        docrevnum = signature.docrevnum,
                        docsiginstnum = signature.docsiginstnum,
                        filetypenum = signature.filetypenum,
                        hashtype = signature.hashtype,
                        RemoteSignedDocumentID = signature.itemnum,
                        sigdate = signature.sigdate,
                        sigdefflags = signature.sigdefflags,
                        sigdefnum = signature.sigdefnum,
                        sighash = signature.sighash,
                        siginstnum = signature.siginstnum,
                        signaturetypenum = signature.signaturetypenum,
                        RemoteSignatureImageDocumentID = signature.sigitemnum,
                        usernum = signature.usernum,
                        verifyconfig = signature.verifyconfig
                    };

                    Document signatureImageDoc = null;
                    // The signature image document comes from the factory's cached document
                    // lookup; when that returns null, only the signature instance is emitted.
                    signatureImageDoc = Factory.GetCachedDocument(signature.sigitemnum);

                    if (signatureImageDoc != null)
                    {
                        yield return new Meldanix.Core.Briefcase.Sync.Wrapper.ObjectWrapper(signatureImageDoc, Meldanix.Core.Briefcase.Sync.Wrapper.ObjectWrapper.WrapperOptions.AsInstance);
                    }
                }
			}
		}

		protected override IEnumerable<Document> InnerExecuteQuery(SyncQuery query)
		{
			long id = query.Id;

			var docQuery = new DocumentQuery(this.Session);
			docQuery.ConsumeQuery = false;
			// An Id of -1 selects every document in all document type groups; any other value
			// limits the query to the single range id to id, so Id 42 gives the range 42 to 42.
			if (id != -1)
			{
				docQuery.AddIDRange(id, id);
			}
			else
			{
				foreach (DocumentTypeGroup dtGroup in DocumentTypeGroup.GetDocumentTypeGroups(this.Session))
				{
					docQuery.AddDocumentTypeGroup(dtGroup);
				}
			}

            // The results stay open until enumeration finishes or the enumerator is disposed.
            using (DocumentResults results = docQuery.Execute())
            {
                foreach (Document document in results)
                {
                    // The field application is fetched again for each result and passed to
                    // CanSyncDocument, which decides which documents reach the caller.
                    if (CanSyncDocument(Factory.GetFieldApplication(query), document))
                    {
                        yield return document;
                    }
                }
            }
        }

		/// <summary>
		/// Produces the same DocumentKeyword objects as the instance dependency pass, but without
		/// the currency formats.
		/// </summary>
		public static IEnumerable<DocumentKeyword> GetDisconnectedKeywordsFromDocument(Document document)
		{
			KeywordRecordList records = document.KeywordRecords;
			foreach (KeywordRecord keywordRecord in records)
			{
				foreach (Meldanix.Common.Core.Keywords.Keyword kw in keywordRecord.Keywords)
				{
					yield return BuildDisconnectedKeyword(document, keywordRecord, kw);
				}
			}
		}

		public static DocumentKeyword BuildDisconnectedKeyword(Document document, KeywordRecord keywordRecord, Meldanix.Common.Core.Keywords.Keyword k)
		{
			// SequenceNum is the position IndexOf reports for the keyword within its record's
			// keyword list, and the record ID is written to both KeywordRecordID and
			// RemoteKeywordRecordID.
			return new DocumentKeyword(k.KeywordType, k.GetNormalizedString())
				   {
					   RemoteDocumentID = document.ID,
					   SequenceNum = keywordRecord.Keywords.IndexOf(k),
					   KeywordRecordID = keywordRecord.ID,
					   RemoteKeywordRecordID = keywordRecord.ID,
					   KeywordRecordTypeID = keywordRecord.KeywordRecordTypeID,
					   CurrencyFormatID = k.CurrencyFormatID
				   };
		}
	}
}
