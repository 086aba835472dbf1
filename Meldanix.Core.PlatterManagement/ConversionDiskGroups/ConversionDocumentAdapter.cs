/*
 * Adapts one ConversionDocumentInfo and its revision list to the document-facing interfaces the
 * conversion framework uses: locking, file identifier migration, source file lookup, result
 * storage, server conversion and file finding. Properties pass through to the wrapped info and its
 * Document. Placeholder pages are collected by walking revisions, renditions and pages. Auxiliary
 * documents are either looked up by index or created through the storage provider. Every
 * DocumentAdapter it returns shares this adapter's logger, history log writer and storage handler
 * factory. GatherAuxDocInfo builds a fresh adapter around the info the aux provider returns.
 */
using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConversionDocumentAdapter :
        IFileIdentifierMigrationConversionDocumentAdapter,
        ISourceFileLoaderConversionDocumentAdapter,
        IStoreResultsConversionDocumentAdapter,
        IConvertViaServerDocumentAdapter,
        ILockHandlerConversionDocumentAdapter,
        IConversionFileFinderConversionDocumentAdapter
    {
        #region Members 

        /// <summary>
        /// Supplies IDs, flags, the Document itself and the aux document map. Only DocumentExists,
        /// DocumentTypeId and FileTypeId guard against a missing Document; the other members
        /// dereference it directly.
        /// </summary>
        private ConversionDocumentInfo _conversionDocumentInfo;
        /// <summary>
        /// Supplied by the caller; GatherAuxDocInfo builds a new one from the gathered info's
        /// Revisions.
        /// </summary>
        private F3RevisionListAdapter _revisions;
        private RevisionLoader _revisionLoader;
        private StorageProvider _storageProvider;
        private ITPCFLogger _logger;
        private F3HistoryLogWriter _historyLogWriter;
        private StorageHandlerFactory _storageHandlerFactory;
        private IAuxDocInfoProvider _auxDocInfoProvider;

        #endregion

        #region C'tor

        public ConversionDocumentAdapter(
            ConversionDocumentInfo conversionDocumentInfo,
            F3RevisionListAdapter revisions,
            RevisionLoader revisionLoader,
            StorageProvider storageProvider,
            ITPCFLogger logger,
            F3HistoryLogWriter historyLogWriter,
            StorageHandlerFactory storageHandlerFactory,
            IAuxDocInfoProvider auxDocInfoProvider
        ) {
            _conversionDocumentInfo = conversionDocumentInfo;
            _revisions = revisions;
            _revisionLoader = revisionLoader;
            _storageProvider = storageProvider;
            _logger = logger;
            _historyLogWriter = historyLogWriter;
            _storageHandlerFactory = storageHandlerFactory;
            _auxDocInfoProvider = auxDocInfoProvider;
        }

        #endregion

        #region Properties 

        /// <summary>
        /// The ID of the primary conversion document.
        /// </summary>
        public virtual long DocumentId {
            get {
                return _conversionDocumentInfo.DocumentID;
            }
        }

        public virtual long ConversionDiskGroupNum {
            get {
                return _conversionDocumentInfo.ConversionDiskGroupNum;
            }
        }

        /// <summary>
        /// Identifiers are migrated only when the document needs a full conversion, that is,
        /// exactly when OnlyNeedsFiles is false.
        /// </summary>
        public virtual bool ShouldMigrateFileIdentifiers {
            get {
                return !_conversionDocumentInfo.OnlyNeedsFiles;
            }
        }

        public virtual bool OnlyNeedsFiles {
            get {
                return _conversionDocumentInfo.OnlyNeedsFiles;
            }
        }

        /// <summary>
        /// Whether the conversion document is renditionable.
        /// </summary>
        public virtual bool IsRenditionable {
            // Dereferences Document and its DocumentType without the null check DocumentTypeId
            // performs. Check DocumentExists first when the primary document may be missing, as it
            // can be after GatherAuxDocInfo.
            get {
                return _conversionDocumentInfo.Document.DocumentType.IsRenditionable;
            }
        }

        /// <summary>
        /// The name of the conversion document type.
        /// </summary>
        public virtual string DocumentTypeName {
            get {
                return _conversionDocumentInfo.Document.DocumentType.Name;
            }
        }

        public virtual bool DocumentExists {
            get {
                return _conversionDocumentInfo.Document != null;
            }
        }

        public virtual long DocumentTypeId {
            get {
                // Throws a FrameworkException rather than a NullReferenceException when the
                // primary document could not be loaded.
                if( _conversionDocumentInfo.Document == null ) {
                    throw new FrameworkException( "ConversionDocumentAdapter.DocumentTypeId accessed when primary document is null." );
                }
                return _conversionDocumentInfo.Document.DocumentTypeID;
            }
        }

        public virtual long FileTypeId {
            get {
                if( _conversionDocumentInfo.Document == null ) {
                    throw new FrameworkException( "ConversionDocumentAdapter.FileTypeId accessed when primary document is null." );
                }
                return _conversionDocumentInfo.Document.DocumentType.FileTypeID;
            }
        }

        #endregion 

        #region Methods

        /// <summary>
        /// Takes a ProcessConvert lock on the primary document, discarding the lock status detail
        /// and returning only the success flag. Unlock releases the same lock type.
        /// </summary>
        public bool TryLock() {
            DocumentLockStatus lockStatus;
            return _conversionDocumentInfo.Document.TryLock( LockTypes.ProcessConvert, out lockStatus );
        }

        public void Unlock() {
            _conversionDocumentInfo.Document.Unlock( LockTypes.ProcessConvert );
        }

        /// <summary>
        /// Asks the aux provider for a possibly different document info, such as the primary when
        /// this document is a child. It wraps that info in a new adapter with a revision list built
        /// from its Revisions, leaving this adapter unchanged and reusing the same provider.
        /// </summary>
        public virtual ConversionDocumentAdapter GatherAuxDocInfo() {
            var newDocInfo = _auxDocInfoProvider.GatherAuxDocInfo( _logger );
            return new ConversionDocumentAdapter( newDocInfo, new F3RevisionListAdapter(newDocInfo.Revisions), _revisionLoader, _storageProvider, _logger, _historyLogWriter, _storageHandlerFactory, _auxDocInfoProvider);
        }

        /// <summary>
        /// Visits every page of every rendition in every revision, keeping pages whose rendition
        /// file type is the placeholder type. A revision with two placeholder renditions
        /// contributes the pages of both. The result is empty, not null, when nothing matches.
        /// </summary>
        public virtual IEnumerable<FileIdentifierInfo> GetPlaceholderFileIdentifierInfos() {
            var fileList = new List<FileIdentifierInfo>();
            foreach( var rev in _revisions.Revisions ) {
                foreach( var rendition in rev.Renditions ) {
                    if( rendition.FileTypeId == (long)FileTypes.PlaceholderFile ) {
                        foreach( var page in rendition.Pages ) {
                            fileList.Add( new FileIdentifierInfo( _conversionDocumentInfo.DocumentID, rev.RevisionId, page.ItemPageNum, page.RelativePath ) );
                        }
                    }
                }
            }
            return fileList;
        }

        /// <summary>
        /// Same walk as GetPlaceholderFileIdentifierInfos, but it produces SourceFileInfo entries.
        /// ConversionFileFinder uses this list for full conversions and throws if it is empty.
        /// </summary>
        public IEnumerable<ISourceFileInfo> GetPlaceholderSourceFileInfos() {
            var fileList = new List<ISourceFileInfo>();
            foreach( var rev in _revisions.Revisions ) {
                foreach( var rendition in rev.Renditions ) {
                    if( rendition.FileTypeId == (long)FileTypes.PlaceholderFile ) {
                        foreach( var page in rendition.Pages ) {
                            fileList.Add( new SourceFileInfo( _conversionDocumentInfo.DocumentID, rev.RevisionId, page.ItemPageNum, page.RelativePath ) );
                        }
                    }
                }
            }
            return fileList;
        }

        /// <summary>
        /// Returns null both when no entry exists at that index and when the entry's document is
        /// null; GatherAuxDocInfo stores lookup results without checking them. Revisions are loaded
        /// fresh through the revision loader on each call.
        /// </summary>
        public virtual IStoreResultsDocumentAdapter GetAuxiliaryDocument( long auxiliaryDocumentIndex ) {
            Document auxDoc;
            if( _conversionDocumentInfo.AuxDocuments.TryGetValue( auxiliaryDocumentIndex, out auxDoc ) && auxDoc != null ) {
                return new DocumentAdapter( auxDoc, new F3RevisionListAdapter( _revisionLoader.LoadRevisions( auxDoc) ), _logger, _historyLogWriter, _storageHandlerFactory );
            }
            return null;
        }

        /// <summary>
        /// Creates an IStoreResultsDocumentAdapter that represents the main document.
        /// </summary>
        public virtual IStoreResultsDocumentAdapter AsDocumentAdapter() {
            // Reuses this adapter's revision list instead of reloading it, unlike the auxiliary
            // document paths.
            return new DocumentAdapter( _conversionDocumentInfo.Document, _revisions, _logger, _historyLogWriter, _storageHandlerFactory );
        }

        public virtual IDocumentToConvert AsDocumentToConvert( Diskgroup diskGroup, List<ISourceFileInfo> filesToConvert ) {
            return new DocumentToConvert( _conversionDocumentInfo, diskGroup, filesToConvert );
        }

        /// <summary>
        /// The primary document must be a CoreDocument; the cast throws InvalidCastException
        /// otherwise.
        /// </summary>
        public virtual void ResetDocumentForConversion() {
            ((CoreDocument)_conversionDocumentInfo.Document).Conversion_ResetDocument();
        }

        /// <summary>
        /// Has the same CoreDocument requirement as ResetDocumentForConversion; the file type ID is
        /// passed through unchanged.
        /// </summary>
        public virtual void RecreateFirstRevisionForConversion( long fileTypeId ) {
            ((CoreDocument)_conversionDocumentInfo.Document).Conversion_ReCreateFirstRevision( fileTypeId );
        }

        /// <summary>
        /// Steps run in order: resolve the core file type, build storage properties, store the
        /// pages as a new document, add notes, write a history entry linking it to the primary,
        /// then wrap it with freshly loaded revisions.
        /// </summary>
        public virtual IStoreResultsDocumentAdapter CreateAuxiliaryDocument(
            Diskgroup conversionDiskGroup,
            IFileType fileType,
            DocumentType documentType,
            PageDataList pages,
            bool copyKeywords,
            IReadOnlyList<(long keywordTypeId, string keywordValue)> additionalKeywords,
            IReadOnlyList<INoteData> notes
        ) {
            // The plugin-facing IFileType is resolved again by ID against the primary document's
            // data source, so storage receives a core FileType.
            var coreFileType = FileType.FromID( _conversionDocumentInfo.Document.Session.DataSourceName, fileType.ID );
            var storageProperties = GetStoragePropertiesForNewAuxiliaryDocument( conversionDiskGroup, coreFileType, documentType, copyKeywords, additionalKeywords );
            var auxDocument = _storageProvider.StoreNewDocument( pages, storageProperties );
            // Note type Create privilege checks are overridden only while notes are added to the
            // new document's default rendition of its latest revision. Disposing at the end of the
            // using block ends the override.
            using( _conversionDocumentInfo.Document.Session.Security.OverrideNoteTypePrivilegeChecks( NoteTypePrivilege.Create ) ) {
                DocumentConversionHelpers.AddNotes( auxDocument.DefaultRenditionOfLatestRevision, _conversionDocumentInfo.Document.Session, notes, _logger );
            }
            // Recorded against the conversion disk group ID, the primary DocumentId and the new
            // document's ID.
            _historyLogWriter.WriteHistoryLogEntry_CreatedAuxiliaryDocument( conversionDiskGroup.ID, DocumentId, auxDocument.ID );
            return new DocumentAdapter( auxDocument, new F3RevisionListAdapter( _revisionLoader.LoadRevisions( auxDocument ) ), _logger, _historyLogWriter, _storageHandlerFactory );
        }

        /// <summary>
        /// Fills in the document type and file type from the arguments, the primary document's
        /// batch ID, and the destination disk group derived from the conversion disk group, then
        /// the keywords.
        /// </summary>
        private DocumentStorageProperties GetStoragePropertiesForNewAuxiliaryDocument(
            Diskgroup conversionDiskGroup, FileType fileType, DocumentType documentType, bool copyKeywords, IReadOnlyList<(long KeywordTypeNum, string StringData)> additionalKeywords ) {
            var storageProperties = new DocumentStorageProperties();
            storageProperties.DocumentProperties.DocumentType = documentType;
            storageProperties.SystemProperties.FileType = fileType;
            storageProperties.BatchProperties.BatchID = _conversionDocumentInfo.Document.BatchID;
            DocumentConversionHelpers.SetupDestinationDiskGroup( storageProperties, conversionDiskGroup );
            if( copyKeywords ) {
                // Copied keywords go into KeywordRecords as returned by the security-masked copy
                // from the primary document; additional keywords are added separately to Keywords
                // below.
                storageProperties.KeywordProperties.KeywordRecords = DocumentUtility.CopyRestrictedSecurityMaskedKeywordsFromSource( _conversionDocumentInfo.Document.Session, _conversionDocumentInfo.Document, _conversionDocumentInfo.Document.KeywordRecords );
            }
            foreach( var (typeNum, data) in additionalKeywords ) {
                // An unknown keyword type ID aborts with a FrameworkException before anything is
                // stored, because StoreNewDocument runs only after this method returns.
                var keywordType = KeywordType.FromID( _conversionDocumentInfo.Document.Session.DataSourceName, typeNum );
                if( keywordType == null ) {
                    throw new FrameworkException( $"Unknown keyword type {typeNum}" );
                }
                var keyword = keywordType.CreateKeyword( _conversionDocumentInfo.Document.Session );
                keyword.SetLocalizedString( data );
                storageProperties.KeywordProperties.Keywords.Add( keyword );
            }

            return storageProperties;
        }

        #endregion
    }
}
