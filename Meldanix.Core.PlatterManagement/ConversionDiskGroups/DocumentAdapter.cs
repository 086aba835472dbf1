/*
 * Adapts one Document for the conversion framework's result-storing step. It exposes exclusive
 * locking and the distinct files that back a rendition, and it stores converted output as a new
 * revision or a new rendition. Both store paths share one flow. Each resolves the FileType for the
 * session's data source, builds storage properties aimed at the conversion disk group, stores
 * through the handler for that file type, logs, writes a history entry and attaches notes.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Types;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DocumentAdapter : IStoreResultsDocumentAdapter
    {
        private readonly Document _document;
        private readonly F3RevisionListAdapter _revisions;
        private readonly F3HistoryLogWriter _historyLogWriter;
        private readonly ITPCFLogger _logger;
        private readonly StorageHandlerFactory _storageHandlerFactory;

        public DocumentAdapter(Document document, F3RevisionListAdapter revisions, ITPCFLogger logger, F3HistoryLogWriter historyLogWriter, StorageHandlerFactory storageHandlerFactory)
        {
            _document = document;
            _revisions = revisions;
            _logger = logger;
            _historyLogWriter = historyLogWriter;
            _storageHandlerFactory = storageHandlerFactory;
        }

        public long DocumentId => _document.ID;

        public long MaximumRevisionId => _document.MaximumRevisionID;

        public bool TryLock()
        {
            // The out value from Document.TryLock is discarded; only the success flag reaches the
            // caller.
            return _document.TryLock(LockTypes.Exclusive, out _);
        }

        public void Unlock()
        {
            _document.Unlock(LockTypes.Exclusive);
        }

        public List<(long diskGroupNum, string relativePath)> GetDistinctRelativePathsForRenditionInPageOrder(long revisionId, long fileTypeId)
        {
            var rendition = _revisions.GetRenditionForRevision(revisionId, fileTypeId);
            // The file type check rejects a rendition that differs from the one requested, as well
            // as a missing one.
            if (rendition == null || rendition.FileTypeId != fileTypeId)
            {
                throw new FrameworkException($"Revision {revisionId} rendition {fileTypeId} does not exist on document {DocumentId}");
            }

            // Pages that share a disk group and relative path collapse to one entry. Entries are
            // ordered by the ItemPageNum of each group's first page in Pages order. For example,
            // pages 1-2 in (5, a.tif) and page 3 in (5, b.tif) give [(5, a.tif), (5, b.tif)].
            var distinctRelativePaths = rendition.Pages
                .GroupBy(idp => (idp.DiskgroupId, idp.RelativePath))
                .Select(grp => (
                    DiskGroup: grp.First().DiskgroupId,
                    RelativePath: grp.First().RelativePath,
                    FirstPage: grp.First().ItemPageNum))
                .OrderBy(grp => grp.FirstPage)
                .Select(grp => (grp.DiskGroup, grp.RelativePath))
                .ToList();

            return distinctRelativePaths;
        }

        public void CreateNewRevision(Diskgroup conversionDiskGroup, IFileType fileType, PageDataList pages, IReadOnlyList<INoteData> notes)
        {
            // The file type is resolved again by ID against the session's data source, because the
            // storage properties and handler take a FileType rather than the IFileType passed in.
            var fileTypeObject = FileType.FromID(_document.Session.DataSourceName, fileType.ID);
            var storageProperties = GetStoragePropertiesForNewRevisionOrRendition(conversionDiskGroup, fileTypeObject);

            var storageHandler = _storageHandlerFactory.GetStorageHandler(fileTypeObject);
            var newRevision = storageHandler.StoreRevision(pages, storageProperties);

            _logger.LogInformation($"Stored Revision {newRevision.ID} (Rendition {fileTypeObject.ID}) for document {_document.ID}");

            // The history entry records both the conversion disk group and the disk group of the
            // first stored page. Pages[0] requires the stored revision's default rendition to have
            // at least one page.
            _historyLogWriter.WriteHistoryLogEntry_StoredRevision(conversionDiskGroup.ID, newRevision.DefaultRendition.Pages[0].DiskgroupID, newRevision.Document.ID, newRevision.ID, newRevision.DefaultRendition.ID);

            // Notes are added while NewView note-type privilege checks are overridden, and the
            // override lasts only for this using block.
            using (_document.Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.NewView))
            {
                newRevision.DefaultRendition.AddNotes(_document.Session, notes, _logger);
            }
        }

        public void CreateNewRendition(Diskgroup conversionDiskGroup, IFileType fileType, PageDataList pages, IReadOnlyList<INoteData> notes)
        {
            var fileTypeObject = FileType.FromID(_document.Session.DataSourceName, fileType.ID);
            var storageProperties = GetStoragePropertiesForNewRevisionOrRendition(conversionDiskGroup, fileTypeObject);

            var storageHandler = _storageHandlerFactory.GetStorageHandler(fileTypeObject);
            // Mirrors CreateNewRevision, but calls StoreRendition and logs the new rendition's own
            // revision ID.
            var newRendition = storageHandler.StoreRendition(pages, storageProperties);

            _logger.LogInformation($"Stored Rendition {newRendition.FileTypeID} (Revision {newRendition.RevisionID}) for document {_document.ID}");

            _historyLogWriter.WriteHistoryLogEntry_StoredRendition(conversionDiskGroup.ID, newRendition.Pages[0].DiskgroupID, newRendition.Document.ID, newRendition.RevisionID, newRendition.ID);

            using (_document.Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.NewView))
            {
                newRendition.AddNotes(_document.Session, notes, _logger);
            }
        }

        /// <summary>
        /// Aims storage at this document, its document type and batch, with the requested file
        /// type. SetupDestinationDiskGroup then applies any do-not-store disk group settings.
        /// </summary>
        private DocumentStorageProperties GetStoragePropertiesForNewRevisionOrRendition(Diskgroup conversionDiskGroup, FileType fileType)
        {
            var storageProperties = new DocumentStorageProperties
            {
                DocumentProperties =
                {
                    Document = _document,
                    DocumentType = _document.DocumentType
                },
                BatchProperties =
                {
                    BatchID = _document.BatchID
                },
                SystemProperties =
                {
                    FileType = fileType
                }
            };

            storageProperties.SetupDestinationDiskGroup(conversionDiskGroup);

            return storageProperties;
        }
    }
}
