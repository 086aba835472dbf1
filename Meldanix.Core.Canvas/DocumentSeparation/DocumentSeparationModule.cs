/*
 * Serves document separation for the canvas viewer: it reports page metadata for a rendition,
 * checks whether documents can be split or need comments, stages uploaded files, and saves
 * documents rebuilt from page-level modifications. Every save path goes through the private
 * SaveDocuments. It replays each model's modifications into a PageBasedDocumentEditorBatch, which
 * gets editors from GetDocumentEditor, and then executes them. A SeparationDataAdapter is told
 * before and after each document is stored and when the save fails; it is swapped for a batch
 * adapter per document when needed. Uploads must be staged by CacheUploadedFiles into the
 * per-session StreamedFileCache before a save that adds new pages. Creatable file types are
 * computed once into static fields and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Model.DocumentSeparation;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Model.Canvas;
using Meldanix.Core.Batch;
using Meldanix.Core.Canvas.Viewer;
using static Meldanix.Core.DocumentProperties;
using Meldanix.Core.License;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Impersonation;
using Meldanix.Logging;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Services;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;
using TypesElement = Meldanix.Types.Element;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
    public class DocumentSeparationModule : Module
    {
        #region data members

        /// <summary>
        /// Each instance builds its own viewer module; BuildMetaDataFromRendition uses it only to
        /// count pages.
        /// </summary>
        private readonly ViewerModule _viewerModule;
        /// <summary>
        /// Filled lazily by GetCreateableFileTypes on its first call, using the calling instance's
        /// session, and then returned as the same list by every instance.
        /// </summary>
        private static ModelListBase<FileTypeModel> _createFileTypeModels;
        /// <summary>
        /// Static and set by the first constructor to run; later constructors find it non-null and
        /// skip the license check, so the set keeps the PDF license state and data source seen at
        /// that first construction.
        /// </summary>
        private static FileTypes[] _creatableFileTypes;

        #endregion

        #region constructor

        public DocumentSeparationModule(Session session) : base(session)
        {
            _viewerModule = new ViewerModule(session);

            // Only the viewer module is per instance; the file-type list is computed once.
            if (_creatableFileTypes != null)
            {
                return;
            }

            // File types whose display type is image without annotation are always creatable; PDF
            // display types are added only when the Canvas PDF rendering license is accessible.
            var allowedDisplayType = new List<DisplayType>
            {
                DisplayType.ImageNoAnnotation
            };

            if (IsPdfEnabled())
            {
                allowedDisplayType.Add(DisplayType.Pdf);
            }

            _creatableFileTypes = GetFiteredFileTypes(allowedDisplayType);

        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets meta data about a document as well as all of the pages which make up the provided document's rendition.
        /// </summary>
        public PagesMetaData GetPages(long documentId, long revisionId, long renditionId)
        {
            var rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false);

            return BuildMetaDataFromRendition(rendition);
        }

        public Rendition SaveDocument(DocumentModel documentModel, OptionalParams optionalParams)
        {
            // The third argument is false here and true in SaveDocuments; the adapter is then used
            // only by the private save.
            var dataAdapter = SeparationDataAdapter.FromOptionalParams(Session, optionalParams, false);

            // The single model is wrapped as a one-item sequence and the first rendition of the
            // result is returned; an empty result makes First throw.
            return SaveDocuments(documentModel.AsEnumerable(), dataAdapter).Cast<Rendition>().First();
        }

        public RenditionList SaveDocuments(ModelListBase<DocumentModel> documents, OptionalParams optionalParams)
        {
            var dataAdapter = SeparationDataAdapter.FromOptionalParams(Session, optionalParams, true);

            return SaveDocuments(documents, dataAdapter);
        }

        public void SaveAndFinishDocumentsWithThread(ModelListBase<DocumentModel> documents, OptionalParams optionalParams, List<long> docsToDelete)
        {
            // Everything the background task needs is captured here. The impersonation helper is
            // created on the calling thread so the task can run under the caller's Windows
            // identity.
            var data = new SaveDocumentsThreadStart
            {
                Session = Session,
                Documents = documents,
                OptionalParameters = optionalParams,
                DocumentIdsToDelete = docsToDelete,
                ImpersonationHelper = WindowsIdentityImpersonationHelper.Create()
            };

            // The state object is passed to StartNew so the error continuation can read it back
            // through AsyncState. The method returns at once, and the outcome reaches the caller
            // only through the session cache.
            var task = Task.Factory.StartNew(SaveDocumentsOnBackgroundThreadBoxed, data);
            // Only one continuation runs per task: the faulted one stores the base exception and
            // the completed one stores the rendition list.
            task.ContinueWith(SaveDocumentsOnBackgroundThreadError, TaskContinuationOptions.OnlyOnFaulted);
            task.ContinueWith(SaveDocumentsOnBackgroundThreadSuccess, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public RenditionList SaveAndFinishDocuments(ModelListBase<DocumentModel> documents, OptionalParams optionalParams, List<long> docsToDelete)
        {
            // The documents are saved first; batch reordering, deletions and the completion notice
            // come only after a save that did not throw. docsToDelete must not be null.
            var savedRenditions = SaveDocuments(documents, optionalParams);

            // The batch sequence is updated only when at least one saved document has a BatchID
            // above 0 and the params are not Standard.
            if (savedRenditions.Cast<Rendition>().Any(rendition => rendition.Document.BatchID > 0) &&
                optionalParams.ParamType != OptionalParamType.Standard)
            {
                BatchSeparationDataAdapter.UpdateSequenceOfDocsInBatches(Session, documents);
            }

            // A fresh adapter is built from the same params, separate from the one used inside
            // SaveDocuments, and it receives the deletions and the all-stored notice.
            var dataAdapter = SeparationDataAdapter.FromOptionalParams(Session, optionalParams, true);
            foreach (var id in docsToDelete)
            {
                dataAdapter.DeleteDocument(id);
            }

            dataAdapter.OnAllDocumentsStored(documents);

            return savedRenditions;
        }

        public void CanSplitDocuments(ModelListBase<DocumentSplitCheck> checks)
        {
            foreach (var check in checks)
            {
                CanSplitDocument(check);
            }
        }

        /// <summary>
        /// Sets CanBeSplit to true only when the latest revision's default rendition has a
        /// creatable file type and the user holds Insert on the document type. When the document
        /// cannot be fetched, the method returns and leaves CanBeSplit unchanged.
        /// </summary>
        public void CanSplitDocument(DocumentSplitCheck check)
        {
            var document = DocumentHelper.GetDocument(Session, check.DocumentId, false, true);
            if (document == null)
            {
                return;
            }

            Rendition defaultRendition;

            var overridePrivileges = new List<DocumentPrivilege>
            {
                DocumentPrivilege.GetAnnotations,
                DocumentPrivilege.GetRendition
            };
            // The rendition is read with GetAnnotations and GetRendition checks overridden, so a
            // user without those privileges still gets an answer.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(overridePrivileges))
            {
                defaultRendition = document.DefaultRenditionOfLatestRevision;
            }

            // For example, a PDF rendition on a system without the PDF rendering license is not in
            // the creatable set, so it cannot be split.
            if (!_creatableFileTypes.Contains((FileTypes)defaultRendition.FileTypeID))
            {
                check.CanBeSplit = false;
                return;
            }

            if (!document.DocumentType.GetDocumentTypePrivilege(Session, DocumentPrivilege.Insert))
            {
                check.CanBeSplit = false;
                return;
            }

            check.CanBeSplit = true;

        }

        public void DoDocumentsRequireComments(ModelListBase<DocumentCommentsCheck> checks)
        {
            foreach (var check in checks)
            {
                DoesDocumentRequireComments(check);
            }
        }

        public void DoesDocumentRequireComments(DocumentCommentsCheck check)
        {
            DocumentType docType;
            // DocumentId 0 stands for a document not yet stored: the type then comes from
            // DocumentTypeId, which must be nonzero. For a stored document, DocumentTypeId is
            // overwritten from the document so the privilege check below uses the real type.
            if (check.DocumentId == 0)
            {
                Guard.VerifyArgumentNotZero(check.DocumentTypeId, "DocumentTypeId");
                docType = DocumentType.FromID(Session, check.DocumentTypeId);
            }
            else
            {
                var document = DocumentHelper.GetDocument(Session, check.DocumentId);
                docType = document.DocumentType;
                check.DocumentTypeId = docType.ID;
            }


            // Comments are allowed only with an EDM license and the SetComment privilege, on a
            // revisable type that does not disable comments. Both requirement flags imply
            // AllowComments. For example, a revisable type with ForceComment and
            // SaveFirstRevisionNoComment gives Allow true, Require true and NewDocumentsRequire
            // false.
            check.AllowComments = CheckForEdmPrivilege(DocumentPrivilege.SetComment, check.DocumentTypeId) &&
                                  docType.Options.Revisable && !docType.Options.DisableComments;
            check.RequireComments = check.AllowComments && docType.Options.ForceComment;
            check.NewDocumentsRequireComments = check.AllowComments && !docType.Options.SaveFirstRevisionNoComment;
        }

        public ModelListBase<FileTypeModel> GetCreateableFileTypes()
        {
            // The list is built from _creatableFileTypes, with localized names looked up through
            // this session's data source. It is stored in the static field, and later calls return
            // that same list.
            return _createFileTypeModels ??
                   (_createFileTypeModels = new ModelListBase<FileTypeModel>(from type in _creatableFileTypes
                                                                             select new
                                                                             {
                                                                                 type,
                                                                                 fileType = FileType.FromID(Session.DataSourceName, type)
                                                                             } into a
                                                                             select new FileTypeModel
                                                                             {
                                                                                 Id = a.fileType.ID,
                                                                                 Name = a.fileType.NameLocalized
                                                                             }));
        }

        /// <summary>
        /// Returns 0 both for id 0 and for a type that cannot be found, so callers cannot tell
        /// those cases apart from a real icon id of 0.
        /// </summary>
        public long GetDocumentTypeIconId(long documentTypeId)
        {
            if (documentTypeId == 0)
            {
                return 0;
            }

            var documentType = DocumentType.FromID(Session, documentTypeId);

            return documentType == null ? 0 : documentType.IconID;
        }

        public void CacheUploadedFiles(StreamedFileList streamedFiles, string[] extensions)
        {
            // Files and extensions are paired by position; a count mismatch throws before anything
            // is cached.
            if (streamedFiles.Count != extensions.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(extensions), extensions.Length, "Number of extensions does not match the number of files.");
            }

            // Each file not yet pooled is copied into a new temp file with its extension and
            // registered under its id string, where AddNewPage modifications in SaveDocuments look
            // it up.
            var cache = StreamedFileCache.GetCache(Session);
            var storage = Session.GetTempFileStorage();

            var c = 0;
            foreach (StreamedFile file in streamedFiles)
            {
                // The index advances before the skip check, so extensions stay aligned with files
                // even when a file is skipped.
                var extension = extensions[c++];
                if (StreamService.DoesStreamedFileFromPoolExist(file.Id.ToString()))
                {
                    // A file already in the stream pool is skipped.
                    continue;
                }

                var tempFile = storage.CreateNewTempFile(extension);
                StreamService.AddStreamedFileToPool(file, tempFile.GetStream());
                cache.Add(file.Id.ToString(), tempFile);
            }
        }

        public bool ValidateRequiredKeywords(DocumentModel documentModel, OptionalParams optionalParams)
        {
            // A non-indexing adapter yields null here, so keywords and the document type then come
            // only from the model.
            var indexingProvider = SeparationDataAdapter.FromOptionalParams(Session, optionalParams, true) as IIndexingProvider;

            var documentType = DocumentType.FromID(Session, documentModel.DocumentTypeId);

            // An unknown type id is resolved through the indexing provider; without a provider,
            // MissingIndexingInformationException is thrown.
            if (documentType == null)
            {
                if (indexingProvider == null)
                {
                    throw new MissingIndexingInformationException(documentModel);
                }
                documentType = indexingProvider.GetDocumentType(documentModel);
            }

            // Keyword types are taken across every displayed keyword record type and kept only
            // when required for archival on this document type.
            var keywordTypesRequiringValue = KeywordDisplayUtility.GetDisplayKeywords(documentType)
                                                                  .SelectMany<KeywordRecordType, KeywordType>(keywordRecordType => keywordRecordType.KeywordTypes)
                                                                  .Where(keywordType => keywordType.RequiredForArchival(documentType));

            var enteredKeywordRecordList = indexingProvider == null
                ? KeywordUtility.GetKeywordRecordListFromElementList(Session, documentType, documentModel.Keywords).Keywords
                : indexingProvider.GetKeywords(documentModel, documentType).Keywords;

            // Returns false at the first required type with no non-blank entered value; returns
            // true when every required type has a value or when none is required.
            foreach (var kt in keywordTypesRequiringValue)
            {
                var keywordRecordsList = enteredKeywordRecordList.Where<Meldanix.Common.Core.Keywords.Keyword>(k => k.KeywordType == kt);
                var hasValue = keywordRecordsList.Where(k => !k.IsBlank).Any();
                if (!hasValue)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region helper methods

        private bool IsPdfEnabled()
        {
            return LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.CanvasPdfRendering);
        }

        /// <summary>
        /// Fills ids, status, name and bitmap from the rendition and its document, counts pages
        /// through the viewer module, and adds a blank-page list only for image renditions.
        /// </summary>
        private PagesMetaData BuildMetaDataFromRendition(Rendition rendition)
        {
            var pagesMetaData = new PagesMetaData(new TypesElement("Pages"))
            {
                DocumentId = rendition.Document.ID,
                DocumentTypeId = rendition.Document.DocumentType.ID,
                RevisionId = rendition.Revision.ID,
                RenditionId = rendition.ID,
                FileTypeId = rendition.FileTypeID,
                Status = rendition.Document.Status,
                IsLatestRendition = rendition.Revision.ID == rendition.Document.LatestRevisionID,
                IsLatestRevision = rendition.Document.LatestRevision != null && rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID,
                DocumentName = rendition.Document.NameLocalized,
                BitmapId = rendition.Document.DocumentType.BitmapID
            };

            var qParams = new QueryParameters();
            // Word processor, spreadsheet and presentation types always ask for an OLE page count;
            // every other type asks only when PDF rendering is licensed.
            switch (rendition.FileType.FileTypeID)
            {
                case FileTypes.WordProcessor:
                case FileTypes.Spreadsheet:
                case FileTypes.Presentation:
                    qParams.GetPageCountForOLE = true;
                    break;
                default:
                    qParams.GetPageCountForOLE = IsPdfEnabled();
                    break;
            }

            pagesMetaData.Count = _viewerModule.DeterminePageCount(rendition, qParams);

            // Non-image display types return here with just the count; the blankPageIds property
            // is never set for them.
            if (rendition.FileType.DisplayType != DisplayType.ImageNoAnnotation)
            {
                return pagesMetaData;
            }

            var blankPageIds =
                rendition.Pages.Where(page => page.IsBlank)
                    .Select(page => page.Page)
                    .ToList();
            // For example, blank pages 2 and 5 give "2;5"; with no blank pages the property is set
            // to an empty string.
            var blankPageIdsString = string.Join(";", blankPageIds);
            pagesMetaData.BackingElement.SetProperty("blankPageIds", blankPageIdsString);

            return pagesMetaData;
        }

        private FileTypes[] GetFiteredFileTypes(ICollection<DisplayType> allowedDisplayTypes)
        {
            // System file types are kept when their display type is allowed, except Oxps and Xps,
            // which are always excluded.
            var filteredFileTypes = FileType.GetFileTypesForSystem(Session.DataSourceName).Where(fileType => allowedDisplayTypes.Contains(fileType.DisplayType) &&
                                                                                                                                            fileType.FileTypeID !=
                                                                                                                                            FileTypes.Oxps &&
                                                                                                                                            fileType.FileTypeID !=
                                                                                                                                            FileTypes.Xps).Select(fileType => fileType.FileTypeID).ToList();

            // FileTypes.Pdf is appended explicitly whenever the Pdf display type is allowed.
            if (allowedDisplayTypes.Contains(DisplayType.Pdf))
            {
                filteredFileTypes.Add(FileTypes.Pdf);
            }

            return filteredFileTypes.ToArray();
        }

        private bool CheckForEdmPrivilege(DocumentPrivilege privilege, long documentTypeId)
        {
            // Needs both an accessible EDM license and the named type privilege on the document
            // type.
            return CheckForLicensedPrivilege(ProductType.EDM, typeof(DocumentPrivilege).FullName, privilege.ToString(), documentTypeId);
        }

        private bool CheckForLicensedPrivilege(ProductType productType, string typeName, string valueName, long documentTypeId)
        {
            return LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, productType) && PermissionHelper.HasTypePrivilege(Session, typeName, valueName, documentTypeId);
        }

        private RenditionList SaveDocuments(IEnumerable<DocumentModel> documentModels, SeparationDataAdapter dataAdapter)
        {
            // This local is captured by the editor factory, the event handlers and the catch
            // block. Each handler reassigns it, so the factory and OnSaveFailed see the adapter
            // chosen for the most recent document event.
            var localDataAdapter = dataAdapter;
            var renditions = new Dictionary<long, Rendition>();

            // The batch receives this factory rather than ready-made editors; it picks the
            // existing-document or new-document editor per model.
            Func<DocumentModel, PageBasedDocumentEditor> progressiveCreator = model => GetDocumentEditor(model, localDataAdapter);

            PageBasedDocumentEditorBatch<DocumentModel> editorBatch = null;

            try
            {
                var cache = StreamedFileCache.GetCache(Session);

                editorBatch = new PageBasedDocumentEditorBatch<DocumentModel>(Session, progressiveCreator);
                // The adapter is re-chosen from the original dataAdapter for each document, so a
                // batch adapter picked for one document does not carry over to the next.
                editorBatch.BeforeEditorExecuted +=
                    (sender, args) =>
                    {
                        localDataAdapter = GetBatchDataAdapterIfDocBelongsToBatch(args.Key, dataAdapter);
                        localDataAdapter.OnBeforeDocumentStored(args.Key, args.DocumentEditor);
                    };
                editorBatch.EditorExecuted +=
                    (sender, args) =>
                    {
                        localDataAdapter = GetBatchDataAdapterIfDocBelongsToBatch(args.Key, dataAdapter);
                        localDataAdapter.OnDocumentStored(args.Key, args.Rendition.Document);
                    };

                foreach (var docModel in documentModels)
                {
                    // A stored document with no page modifications only gets its keywords saved;
                    // no editor work is queued for it.
                    if (docModel.DocumentId > 0 && docModel.Modifications.Count == 0)
                    {
                        SaveKeywordsOfExistingDocument(docModel, localDataAdapter);
                    }

                    foreach (var mod in docModel.Modifications)
                    {
                        Rendition rendition;
                        Meldanix.Common.TempFileStorage.TempFile tempFile;

                        switch (mod.ModificationType)
                        {
                            case DocumentModificationType.AddExistingPage:

                                // Source renditions are cached by document id, so several pages
                                // taken from one source are fetched once. The key ignores
                                // revision, so a later modification for the same document reuses
                                // the first fetched rendition.
                                if (!renditions.TryGetValue(mod.DocumentId, out rendition))
                                {
                                    rendition = DocumentHelper.GetRenditionFromIds(Session,
                                                                                   mod.DocumentId,
                                                                                   mod.RevisionId,
                                                                                   mod.FileTypeId,
                                                                                   false);
                                    renditions[mod.DocumentId] = rendition;
                                }

                                // Whether notes are copied follows the original adapter, not the
                                // per-document one.
                                editorBatch.AddPage(docModel,
                                                    rendition,
                                                    mod.OriginalPageNumber,
                                                    mod.Destination,
                                                    dataAdapter.CopyNotes);
                                break;

                            case DocumentModificationType.AddNewPage:
                                // The uploaded file must already be in this session's cache from
                                // CacheUploadedFiles; otherwise the save fails here and the catch
                                // path runs.
                                if (!cache.TryGetValue(mod.StreamedFileId, out tempFile))
                                {
                                    throw new Exception("Cannot find uploaded file");
                                }

                                var pageData = new PageData(tempFile.GetStream(), Path.GetExtension(tempFile.FilePath));
                                editorBatch.AddPage(docModel, mod.Destination, pageData);

                                break;

                            case DocumentModificationType.DeletePage:
                                editorBatch.RemovePage(docModel, mod.PageNumber);
                                break;

                            case DocumentModificationType.FlipPage:
                                editorBatch.SetPageFlip(docModel, mod.PageNumber, mod.Flip);
                                break;

                            case DocumentModificationType.MovePage:
                                editorBatch.MovePage(docModel, mod.Origin, mod.Destination);
                                break;

                            case DocumentModificationType.RotatePage:
                                editorBatch.SetPageRotation(docModel, mod.PageNumber, mod.Rotation);
                                break;
                        }
                    }
                }

                // Returns false when the batch scan cannot be found.
                Func<long, IEnumerable<BatchStatus>, bool> isScanBatchInAnyStatus = (batchId, statuses) =>
                {
                    var batchScan = BatchScan.FromID(Session, batchId);
                    return batchScan != null && statuses.Contains(batchScan.Status);
                };

                IDisposable security = null;

                // Delete checks are overridden only when every model has Insert on its type and
                // sits in a scan batch with status NEW or OPEN; otherwise security stays null.
                if (documentModels.All(docModel => Session.PrivilegeProvider.HasPrivilegeForDocumentType(
                                            docModel.DocumentTypeId, DocumentPrivilege.Insert)
                                        && isScanBatchInAnyStatus(docModel.BatchId, new[]{BatchStatus.NEW, BatchStatus.OPEN})
                                        ))
                {
                    security = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Delete);
                }

                // A null security object is allowed in using, and then nothing is disposed.
                using (security)
                {
                    var renditionList = editorBatch.Execute();
                    // Disposed and nulled here so the finally block does not dispose it a second
                    // time.
                    editorBatch.Dispose();
                    editorBatch = null;

                    // The cached uploads are released only after a successful execute; this
                    // disposes their temp files and clears the cache, while a failed save leaves
                    // them in place.
                    cache?.Dispose();

                    return renditionList;
                }
            }
            catch
            {
                // The adapter chosen most recently is told of the failure, and the original
                // exception is rethrown unchanged.
                localDataAdapter?.OnSaveFailed();
                throw;
            }
            finally
            {
                editorBatch?.Dispose();
            }
        }

        /// <summary>
        /// For example, BatchId 42 with a plain adapter gives a new BatchSeparationDataAdapter
        /// built from BatchOptionalParams(42, 0) with the same IsSaveAll. BatchId 0, or an adapter
        /// that is already a batch one, is returned as is. A new adapter is built on every matching
        /// call.
        /// </summary>
        private SeparationDataAdapter GetBatchDataAdapterIfDocBelongsToBatch(DocumentModel docModel, SeparationDataAdapter dataAdapter)
        {
            var localDataAdapter = dataAdapter;
            if (docModel.BatchId > 0 && !(dataAdapter is BatchSeparationDataAdapter))
            {
                var batchParams = new BatchOptionalParams(docModel.BatchId, 0);
                localDataAdapter = new BatchSeparationDataAdapter(Session, batchParams, dataAdapter.IsSaveAll);
            }

            return localDataAdapter;
        }

        private PageBasedDocumentEditor GetDocumentEditor(DocumentModel documentModel, SeparationDataAdapter dataAdapter)
        {
            // A positive DocumentId means the model edits a stored document; otherwise a new
            // document is created.
            return documentModel.DocumentId > 0 ? GetExistingDocumentEditor(documentModel, dataAdapter) : GetNewDocumentEditor(documentModel, dataAdapter);
        }

        private PageBasedDocumentEditor GetExistingDocumentEditor(DocumentModel documentModel, SeparationDataAdapter dataAdapter)
        {
            var indexValues = dataAdapter as IIndexingProvider;
           
            var document = DocumentHelper.GetDocument(Session, documentModel.DocumentId);

            Rendition defaultRendition;

            var overridePrivileges = new List<DocumentPrivilege>
            {
                DocumentPrivilege.GetAnnotations,
                DocumentPrivilege.GetRendition
            };
            // The same privilege override as in CanSplitDocument, so the default rendition can be
            // read even without view privileges.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(overridePrivileges))
            {
                defaultRendition = document.DefaultRenditionOfLatestRevision;
            }

            // Revisable types in status New, Edited or Pass1Validation get a new revision. Other
            // revisable types get Update when EDM is licensed and a new revision otherwise.
            // Non-revisable types always get a new revision.
            DocumentEditor.Action? documentAction = null;
            if (document.DocumentType.Options.Revisable)
            {
                if (document.Status == DocumentStatus.New ||
                    document.Status == DocumentStatus.Edited ||
                    document.Status == DocumentStatus.Pass1Validation)
                {
                    documentAction = DocumentEditor.Action.NewRevision;
                }
            }

            if (documentAction == null)
            {
                documentAction = document.DocumentType.Options.Revisable &&
                                 LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.EDM)
                                     ? DocumentEditor.Action.Update
                                     : DocumentEditor.Action.NewRevision;
            }

            // The cast yields null when the rendition's editor is not page-based; keywords, date
            // and comment are then skipped and null is returned to the batch.
            var editor = defaultRendition.GetDocumentEditor(documentAction.Value, true) as PageBasedDocumentEditor;

            if (editor != null)
            {
                var kwRecords = indexValues == null
                                ? KeywordUtility.GetKeywordRecordListFromElementList(Session, document.DocumentType, documentModel.Keywords)
                                : indexValues.GetKeywords(documentModel, document.DocumentType);
                // Keywords go through the ModifyKeywords privilege check. Outside a batch, keywords
                // that will be stored are also checked against restricted keywords.
                if (!(dataAdapter is BatchSeparationDataAdapter) && User.GetDocumentTypePrivileges(Session, DocumentPrivilege.ModifyKeywords, document))
                    validateRestrictedKeywords(documentModel.KeywordGUID, document.DocumentType, kwRecords, documentModel.DocumentId);
                // Keywords are stored on the document immediately, before the batch executes. The
                // false argument makes the overload recheck ModifyKeywords and skip storing
                // without it.
                SaveKeywordsOfExistingDocument(document, kwRecords, false);

                // The date and comment are set on the editor, so they are applied when the batch
                // executes it.
                editor.DocumentProperties.Document.DocumentDate = documentModel.DocumentDate;
                editor.DocumentProperties.Comment = documentModel.Comments;
            }

            return editor;
        }

        /// <summary>
        /// Unless bypassed, the method silently returns when the user lacks ModifyKeywords;
        /// otherwise it applies the records and stores them straight away with default storage
        /// properties.
        /// </summary>
        private void SaveKeywordsOfExistingDocument(Meldanix.Core.Document document, KeywordRecordList keywords, bool bypassSecurityCheck = false)
        {
            if (!bypassSecurityCheck && !User.GetDocumentTypePrivileges(Session, DocumentPrivilege.ModifyKeywords, document))
            {
                return;
            }
            document.ApplyKeywordRecords(keywords);
            StorageHandler.StoreKeywordsOnDocument(Session, document, new DocumentStorageProperties());
        }

        private void SaveKeywordsOfExistingDocument(DocumentModel documentModel, SeparationDataAdapter dataAdapter)
        {
            var indexValues = dataAdapter as IIndexingProvider;

            var document = DocumentHelper.GetDocument(Session, documentModel.DocumentId);
            // The date is set on the fetched document before the privilege check, so it stays set
            // even when the method returns early.
            document.DocumentDate = documentModel.DocumentDate;

            if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.ModifyKeywords, document))
            {
                return;
            }
            var kwRecords = indexValues == null
                            ? KeywordUtility.GetKeywordRecordListFromElementList(Session, document.DocumentType, documentModel.Keywords)
                            : indexValues.GetKeywords(documentModel, document.DocumentType);
            //don't validate restricted keywords on batch
            if (!(dataAdapter is BatchSeparationDataAdapter))
                validateRestrictedKeywords(documentModel.KeywordGUID, document.DocumentType, kwRecords, documentModel.DocumentId);
            // True skips the second privilege check, because ModifyKeywords was already confirmed
            // above.
            SaveKeywordsOfExistingDocument(document, kwRecords, true);
        }

        private PageBasedDocumentEditor GetNewDocumentEditor(DocumentModel documentModel, SeparationDataAdapter dataAdapter)
        {
            // The editor is disposed in finally unless it was handed to the caller, so any throw
            // below releases it.
            PageBasedDocumentEditor documentEditor = null;

            try
            {
                var indexValues = dataAdapter as IIndexingProvider;

                var fileType = FileType.FromID(Session.DataSourceName, documentModel.FileTypeId);

                var documentType = DocumentType.FromID(Session, documentModel.DocumentTypeId);
                // The file type comes from the model; when it is missing and the type is known,
                // the type's default is used. When the type is unknown, both type and file type
                // come from the indexing provider, and the model's file type is discarded.
                if (documentType != null && fileType == null)
                {
                    fileType = documentType.FileType;
                }
                else if (documentType == null)
                {
                    if (indexValues == null)
                    {
                        throw new MissingIndexingInformationException(documentModel);
                    }
                    documentType = indexValues.GetDocumentType(documentModel);
                    fileType = indexValues.GetFileType(documentModel);
                }

                var documentProperties = new DocumentStorageProperties();
                documentProperties.DocumentProperties.DocumentType = documentType;
                documentProperties.SystemProperties.FileType = fileType;
                // Workflow is skipped for the new document only when the adapter asks for it.
                documentProperties.StorageOptions = dataAdapter.SkipWorkflow ? StorageOptions.SkipWorkflow : StorageOptions.None;

                documentEditor = DocumentEditor.CreateDocumentEditor(Session, documentProperties) as PageBasedDocumentEditor;
                if (documentEditor == null)
                {
                    throw new InvalidCastException("Unable to create a valid document editor with the provided file type.");
                }

                // A type with no disk group needs one from the indexing provider; without a
                // provider, creation fails.
                if (documentType.DiskgroupID <= 0)
                {
                    if (indexValues == null)
                    {
                        throw new MissingIndexingInformationException(documentModel);
                    }
                    documentEditor.SystemProperties.DiskgroupID = indexValues.GetDiskGroupId();
                }

                // Without a provider, keywords come from the model. A batch adapter with
                // ClearKeywords set leaves the editor's keywords untouched. The restricted-keyword
                // check below passes -1 as the id for a new document.
                if (indexValues == null)
                {
                    documentEditor.KeywordProperties.KeywordRecords = KeywordUtility.GetKeywordRecordListFromElementList(Session, documentType, documentModel.Keywords);
                }
                else if ((dataAdapter as BatchSeparationDataAdapter)?.ClearKeywords != true)
                {
                    documentEditor.KeywordProperties.KeywordRecords = indexValues.GetKeywords(documentModel, documentType);
                }
                //don't validate restricted keywords on batch
                if (!(dataAdapter is BatchSeparationDataAdapter))
                    validateRestrictedKeywords(documentModel.KeywordGUID, documentType, documentEditor.KeywordProperties.KeywordRecords, documentModel.DocumentId == 0 ? -1 : documentModel.DocumentId);

                documentEditor.DocumentProperties.Comment = documentModel.Comments;
                documentEditor.DocumentProperties.DocumentType = documentType;
                documentEditor.SystemProperties.FileType = fileType;
                documentEditor.SystemProperties.DocumentDate = documentModel.DocumentDate;
                documentEditor.BatchProperties.BatchID = documentModel.BatchId;
                documentEditor.BatchProperties.TransitionBatch = false;

                // The local is nulled so finally skips disposal and ownership passes to the
                // caller.
                var toReturn = documentEditor;
                documentEditor = null;

                return toReturn;
            }
            finally
            {
                documentEditor?.Dispose();
            }
        }

        /// <summary>
        /// Holds the inputs for the background save. It is passed as the task state, which is how
        /// the error continuation reaches the session.
        /// </summary>
        private sealed class SaveDocumentsThreadStart
        {
            public Session Session { get; set; }
            public ModelListBase<DocumentModel> Documents { get; set; }
            public OptionalParams OptionalParameters { get; set; }
            public List<long> DocumentIdsToDelete { get; set; }
            public WindowsIdentityImpersonationHelper ImpersonationHelper { get; set; }
        }

        /// <summary>
        /// Carries the session with the renditions so the success continuation can write to that
        /// session's cache.
        /// </summary>
        private sealed class SaveDocumentsResult
        {
            public Session Session { get; set; }
            public RenditionList Renditions { get; set; }
        }

        /// <summary>
        /// The state is typed as object to match the StartNew state overload. Impersonation is
        /// undone when the save returns or throws.
        /// </summary>
        private DocumentSeparationModule.SaveDocumentsResult SaveDocumentsOnBackgroundThreadBoxed(object settingsBoxed)
        {
            var settings = (SaveDocumentsThreadStart)settingsBoxed;

            using (settings.ImpersonationHelper.Impersonate())
            {
                var renditions = SaveAndFinishDocuments(settings.Documents, settings.OptionalParameters, settings.DocumentIdsToDelete);

                return new SaveDocumentsResult
                {
                    Session = settings.Session,
                    Renditions = renditions
                };
            }
        }

        private static void SaveDocumentsOnBackgroundThreadError(Task<SaveDocumentsResult> task)
        {
            // AsyncState is the SaveDocumentsThreadStart given to StartNew; a missing state or
            // exception is only logged, and nothing is cached.
            var settings = task.AsyncState as SaveDocumentsThreadStart;
            if (settings == null)
            {
                DiagnosticsLogger.WriteErrorMessageQualified("Unable to locate thread start information.", "DocumentSeparation", "DocumentSeparationModule", "SaveDocumentsOnBackgroundThreadError");
                return;
            }

            if (task.Exception == null)
            {
                DiagnosticsLogger.WriteErrorMessageQualified("Exception handler accessed without an exception.", "DocumentSeparation", "DocumentSeparationModule", "SaveDocumentsOnBackgroundThreadError");
                return;
            }

            // GetBaseException unwraps the task's AggregateException, so the innermost exception
            // is what gets cached.
            var exception = task.Exception.GetBaseException();
            settings.Session.Cache.AddItem(CacheKey.SaveAndFinishError, exception);
        }

        private static void SaveDocumentsOnBackgroundThreadSuccess(Task<SaveDocumentsResult> task)
        {
            var result = task.Result;
            var session = result.Session;
            var renditions = result.Renditions;

            // Uses the same cache key as the error path, so a reader of that key must check
            // whether it holds an exception or a rendition list.
            session.Cache.AddItem(CacheKey.SaveAndFinishError, renditions);
        }

        /// <summary>
        /// Maps streamed file id strings to temp files for one session. The constructor is private,
        /// so instances come only from GetCache, which stores a new cache in the session on first
        /// use.
        /// </summary>
        private sealed class StreamedFileCache : Dictionary<string, Meldanix.Common.TempFileStorage.TempFile>, IDisposable
        {
            private bool _isDisposed;

            private StreamedFileCache()
            {
            }

            public static StreamedFileCache GetCache(Session session)
            {
                StreamedFileCache cache;

                if (session.Cache.TryGetItem(CacheKey.UploadedFiles, out cache))
                {
                    return cache;
                }

                cache = new StreamedFileCache();
                session.Cache.AddItem(CacheKey.UploadedFiles, cache);

                return cache;
            }

            /// <summary>
            /// A repeated call does nothing; the first call disposes every temp file and empties
            /// the dictionary.
            /// </summary>
            public void Dispose()
            {
                if (_isDisposed)
                {
                    return;
                }

                foreach (var t in Values)
                {
                    t.Dispose();
                }

                Clear();
                _isDisposed = true;
            }
        }


        /// <summary>
        /// Each call builds a new HashedKeywordDataCache over the state store that platform runtime
        /// services provide for this session's auth context.
        /// </summary>
        private HashedKeywordDataCache GetKeywordDataCache()
        {
            HashedKeywordDataCache keywordDataCache = null;
            if (keywordDataCache == null)
            {

                Meldanix.StateStore.Abstractions.IStateStore stateStore = Meldanix.PlatformRuntimeServices.PlatformRuntimeServicesFactory
                                                                     .Instance
                                                                     .GetServices(this.Session.AsAuthContext())
                                                                     .StateStore;

                keywordDataCache = new HashedKeywordDataCache(Session, stateStore);
            }
            return keywordDataCache;
        }

        private void validateRestrictedKeywords(string keywordGUID, DocumentType docType, KeywordRecordList keywordRecords, long docID)
        {
            // Throws when the cached keyword data rejects the records for this GUID, type and id.
            // Callers skip this check for batch adapters.
            if (!GetKeywordDataCache().ValidateRestrictedKeywordData(keywordGUID, docType, keywordRecords, docID))
                throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
        }

        #endregion
    }
}
