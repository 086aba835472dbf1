/*
 * Lists the document types the current user may create documents in, and decides whether an upload
 * may become a revision or rendition of an existing document. CheckRevisions combines the document
 * type's flags with the user's modify right. It then either loads one given document or queries
 * documents of that type by its unique keywords, keeping only those whose display type matches the
 * chosen file type. Each candidate becomes a CheckRevisionsDocumentModel, returned inside a
 * CheckRevisionsResult with the type's revision and creation flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data.Obsolete;
using static Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext;

namespace Meldanix.Disconnected.Core.Module
{
    public sealed class UploadModule
    {
        private Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext Context { get; set; }

        public UploadModule(Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext context)
        {
            this.Context = context;
        }

        /// <summary>
        /// A group ID of 0 means no group filter; any other value keeps only types in that group.
        /// Types are also limited to those with the DocCreate privilege and wrapped as
        /// DocumentType. The query is lazy, so it runs again each time the result is enumerated.
        /// </summary>
        public IEnumerable<IDocumentType> GetDocumentTypes(long documentTypeGroupId = 0)
        {
            Predicate<long> documentTypeGroupFilter = (dgid) => { return documentTypeGroupId == 0 || documentTypeGroupId == dgid; };
            return GetCollection<DocumentTypeDataObject>().Where(datum => documentTypeGroupFilter(datum.GroupID)).Where(datum => PermissionHelper.HasDocumentTypePrivilege(DocumentPrivilege.DocCreate, datum.ID)).Select(datum => new DocumentType(datum));
        }

        /// <summary>
        /// A documentid above 0 checks only that document; otherwise candidates are found by
        /// keyword matching. excludeDocumentId removes one document, and only from the keyword
        /// results.
        /// </summary>
        public CheckRevisionsResult CheckRevisions(long documentTypeId, long documentid, IEnumerable<Keyword> keywords, long filetypeId, bool IsInWorkflow, long excludeDocumentId)
        {
            DocumentTypeDataObject documentType = GetItemByID<DocumentTypeDataObject>(documentTypeId);
            List<CheckRevisionsDocumentModel> possibleExistingDocuments = new List<CheckRevisionsDocumentModel>();
            bool docModifyRight = PermissionHelper.HasTypePrivilege(typeof(DocumentPrivilege).FullName, DocumentPrivilege.DocModify.ToString(), documentTypeId);
            // Revision needs a revisable type plus either modify rights or workflow membership,
            // while rendition needs modify rights. For example, no modify right, IsInWorkflow true
            // and a revisable type give isRevisable true and isRenditionable false.
            bool isRevisable = (docModifyRight || IsInWorkflow) && documentType.IsRevisable;
            bool isRenditionable = docModifyRight && documentType.IsRenditionable;
            // When neither is possible, no lookup happens and ExistingDocuments is returned empty.
            if (isRevisable || isRenditionable)
            {
                if (documentid > 0)
                {
                    // If FromID finds no document, nothing is added. No file type or exclusion
                    // filter applies in this branch.
                    Document docWithRevisions = Document.FromID(documentid);
                    if (docWithRevisions != null)
                    {
                        CheckRevisionsDocumentModel checkRevisionsDocument = CreateCheckRevisionsDocumentModel(docWithRevisions, filetypeId);
                        possibleExistingDocuments.Add(checkRevisionsDocument);
                    }
                }
                else
                {
                    DocumentQuery query = new DocumentQuery();
                    // Keyword types flagged NewDocUnique for this document type decide which
                    // keywords identify a match. When none are flagged, every passed keyword is
                    // used.
                    HashSet<long> uniqueKtIds = GetCollection<DocumentTypeKeywordType>().Where(dtkt => dtkt.DocumentTypeID == documentTypeId).Where(dtkt => dtkt.NewDocUnique).Select(dtkt => dtkt.KeywordTypeID).ToHashSet();
                    query.AddDocumentType(documentType);
                    foreach (Keyword keyword in keywords)
                    {
                        // For example, unique IDs {40} with keywords of types 40 and 41 add only
                        // the type-40 keyword; an empty set adds both.
                        if (uniqueKtIds.Count == 0 || uniqueKtIds.Contains(keyword.KeywordType.ID))
                        {
                            query.AddKeyword(keyword);
                        }
                    }
                    IEnumerable<Document> existingDocuments = Enumerable.Empty<Document>();
                    // A query with no keywords is never executed; existingDocuments then stays empty.
                    if (query.KeywordCount > 0)
                    {
                        existingDocuments = query.Execute();
                    }
                    // Candidates must share the display type of the chosen file type, and the
                    // excluded document ID is dropped.
                    FileTypeDataObject fileType = GetItemByID<FileTypeDataObject>(filetypeId);
                    // AddRange enumerates this lazy Select at once, so
                    // CreateCheckRevisionsDocumentModel runs here for each match.
                    IEnumerable<CheckRevisionsDocumentModel> checkRevisions = existingDocuments.Where(x => x.DisplayType == fileType.DisplayTypeStringForUnityDisplay && x.ID != excludeDocumentId).Select(x => CreateCheckRevisionsDocumentModel(x, filetypeId));
                    possibleExistingDocuments.AddRange(checkRevisions);
                }
            }
            // Comment options are fixed: comments off, not required, and skipped on the first
            // revision. AssumeRevision is the inverse of PromptToCreateRevision. CanCreate checks
            // DocCreate regardless of the revision checks above.
            return new CheckRevisionsResult
            {
                ExistingDocuments = possibleExistingDocuments,
                IsRevisable = isRevisable,
                IsRenditionable = isRenditionable,
                CanModifyOriginal = documentType.CanModifyOriginal,
                AllowComments = false,
                RequireComments = false,
                NoCommentsOnFirstRevision = true,
                AssumeRevision = !documentType.PromptToCreateRevision,
                CanCreate = PermissionHelper.HasTypePrivilege(typeof(DocumentPrivilege).FullName, DocumentPrivilege.DocCreate.ToString(), documentTypeId)
            };
        }

        /// <summary>
        /// Maps a document to a candidate row. An append revision needs a revisable type and file
        /// type ID 2 on both the upload and the document's type. IsLocked and CanAppend are set to
        /// false.
        /// </summary>
        static CheckRevisionsDocumentModel CreateCheckRevisionsDocumentModel(Document document, long filetypeId)
        {
            return new CheckRevisionsDocumentModel
            {
                ID = document.ID,
                Name = document.Name,
                DocumentDate = document.DocumentDate,
                CreatedBy = document.CreatedByUserName,
                CanCreateRevision = document.DocumentType.IsRevisable,
                CanCreateAppendRevision = document.DocumentType.IsRevisable && filetypeId == 2 && document.DocumentType.FileTypeID == 2,
                CanCreateRendition = document.DocumentType.IsRenditionable,
                IsLocked = false,
                CanAppend = false,
            };
        }
    }

    /// <summary>
    /// Candidate document row for CheckRevisionsResult.ExistingDocuments; in this code it is filled
    /// by CreateCheckRevisionsDocumentModel.
    /// </summary>
    public sealed class CheckRevisionsDocumentModel
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public DateTime DocumentDate { get; set; }

        public string CreatedBy { get; set; }

        public bool CanCreateRevision { get; set; }

        public bool CanCreateAppendRevision { get; set; }

        public bool CanCreateRendition { get; set; }

        public bool IsLocked { get; set; }

        public bool CanAppend { get; set; }
    }

    /// <summary>
    /// Outcome of CheckRevisions: the candidate documents plus flags that CheckRevisions sets for
    /// every call.
    /// </summary>
    public class CheckRevisionsResult
    {
        public bool CanCreate { get; set; }
        public IEnumerable<CheckRevisionsDocumentModel> ExistingDocuments { get; set; }
        public bool IsRevisable { get; set; }
        public bool IsRenditionable { get; set; }
        public bool CanModifyOriginal { get; set; }
        public bool AllowComments { get; set; }
        public bool RequireComments { get; set; }
        public bool NoCommentsOnFirstRevision { get; set; }
        public bool AssumeRevision { get; set; }
    }
}
