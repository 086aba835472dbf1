/*
 * Reads, defaults, validates and saves keyword records on documents and folders for one session.
 * Each overload taking a container type and an ID resolves the document, folder or their type,
 * throws a not-found exception if the lookup returns null, and then passes the object to the
 * matching typed overload. Reads check a view privilege and return records in display order.
 * Record-type listings leave out keyword types hidden for the session. Saves check edit rights,
 * then compare a caller-supplied restricted-keyword hash against one recomputed from the submitted
 * records before applying and storing them. The Map methods turn interface records into core
 * KeywordRecord objects, and each cache method builds a new keyword data cache over the session's
 * state store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Foldering;
using Meldanix.Keywords;
using Meldanix.PlatformRuntimeServices;
using Meldanix.StateStore.Abstractions;
using Meldanix.Core.PlatformRuntimeServicesExtensions;

namespace Meldanix.Core
{
    /// <summary>
    /// Every lookup, privilege check, storage call and cache in this class goes through the single
    /// session passed to the constructor. The class keeps no other mutable state, so each call acts
    /// on whatever the session allows at that moment.
    /// </summary>
    public class KeywordModule : IKeywordModule
    {
        private Session _session;
        /// <summary>
        /// Shared by the hash check in both SaveKeywords overloads and by
        /// ThrowIfCacheValidationFailure, so all three report a restricted-keyword mismatch with
        /// the same text.
        /// </summary>
        private const string validationFailureExceptionMessage = "An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.";

        public KeywordModule( Session session )
        {
            _session = session;
        }

        /// <summary>
        /// Both supported container types resolve the object from the ID and hand it to the typed
        /// overload below. Any other enum value throws NotSupportedException, and its message shows
        /// the numeric value of the enum, for example 2 for a third member.
        /// </summary>
        public IEnumerable<IKeywordRecord> GetKeywords(KeywordContext context, ContainerType containerType, long id)
        {
            switch(containerType)
            {
                case ContainerType.Document:
                    IDocument document = Document.FromID( _session, id ) ?? throw new DocumentNotFoundException(String.Format("Document ID {0} was not found.", id));
                    return GetKeywords(context, document);
                case ContainerType.Folder:
                    IFolder folder = Folder.FromID(_session, id) ?? throw new FolderNotFoundException(String.Format("Folder ID {0} was not found.", id));
                    return GetKeywords( context, folder );
                default:
                    throw new NotSupportedException(String.Format("Container Type is not supported for containter type {0}", (int)containerType));
            }
        }

        public IEnumerable<IKeywordRecord> GetKeywords(KeywordContext context, IDocument document)
        {
            // A null document gives null rather than an empty sequence, so callers must tell "no
            // container" apart from "no keywords".
            if (document == null)
            {
                return null;
            }

            // The privilege is checked against this document's type for the session. A user
            // without it gets KeywordAccessException instead of an empty result.
            if ( !User.GetDocumentTypePrivileges( _session, DocumentPrivilege.IsKeywordView, document ) )
            {
                throw new KeywordAccessException( "User does not have View Keywords privilege for the specified document." );
            }
            
            // The final false argument is passed through unchanged to the display utility; the
            // records come back in display order for the document type.
            return KeywordDisplayUtility.GetKeywordRecordsInDisplayOrder(_session, document, document.DocumentType, false );
        }

        public IEnumerable<IKeywordRecord> GetKeywords(KeywordContext context, IFolder folder)
        {
            if(folder == null)
            {
                return null;
            }

            // Folders are checked by folder type ID with FolderPrivilege.CanViewKeywords, whereas
            // documents pass the document itself to the privilege lookup.
            if (!User.GetFolderTypePrivileges( _session, FolderPrivilege.CanViewKeywords, folder.FolderType.ID ) )
            {
                throw new KeywordAccessException( "User does not have View Keywords privilege for the specified folder." );
            }
            return KeywordDisplayUtility.GetKeywordRecordsInDisplayOrder(_session, folder, folder.FolderType, false );
        }

        public IEnumerable<IKeywordRecordType> GetKeywordRecordTypes(ContainerType containerType, long id)
        {
            switch (containerType)
            {
                case ContainerType.Document:
                    IDocumentType documentType = DocumentType.FromID(_session, id) ?? throw new DocumentTypeNotFoundException(String.Format("Document Type ID {0} was not found.", id));
                    return GetKeywordRecordTypes(documentType);
                case ContainerType.Folder:
                    // The null-conditional makes a null folder type list and an ID with no match
                    // both end in the same FolderTypeNotFoundException.
                    IFolderType folderType = FolderType.GetFolderTypes( _session )?.Find( id ) ?? throw new FolderTypeNotFoundException(String.Format("Folder Type ID {0} was not found.", id));
                    return GetKeywordRecordTypes( folderType );
                default:
                    throw new NotSupportedException(String.Format("Container Type is not supported for containter type {0}", (int)containerType));
            }
        }

        public IEnumerable<IKeywordRecordType> GetKeywordRecordTypes( IDocumentType documentType )
        {
            // Callers get null back here. GetDefaultKeywordRecordsForType uses this result
            // directly as the source of its loop.
            if ( documentType == null )
            {
                return null;
            }
            // This list is the unfiltered display set. The loop below builds new record-type
            // objects so the list returned from the type is never changed.
            KeywordRecordTypeList docTypeKeywordRecordTypes = KeywordDisplayUtility.GetDisplayKeywords(documentType);

            KeywordRecordTypeList dotoList = new KeywordRecordTypeList();
            foreach ( KeywordRecordType ketype in docTypeKeywordRecordTypes )
            {
                KeywordTypeList keyTypeList = new KeywordTypeList();
                
                foreach ( KeywordType kelist in ketype.KeywordTypes )
                {
                    // Hidden-ness is decided per session through the type's IKeywordTypeContainer
                    // view. For example, if a record type has three keyword types and one is
                    // hidden for this user, its copy holds two.
                    if ( !( ( IKeywordTypeContainer ) documentType ).IsKeywordTypeHiddenForSession( _session, kelist ) )
                    {
                        keyTypeList.Add( kelist );
                    }
                }

                // The copy keeps the source ID, Name and storage Type. A record type whose keyword
                // types are all hidden is still added, with an empty keyword type list.
                dotoList.Add( new KeywordRecordType( ketype.ID, ketype.Name, keyTypeList ) { Type = ketype.Type } );
            }
            return dotoList;
        }

        public IEnumerable<IKeywordRecordType> GetKeywordRecordTypes( IFolderType folderType )
        {
            if ( folderType == null )
            {
                return null;
            }
            KeywordRecordTypeList folderTypeKeywordRecordTypes = KeywordDisplayUtility.GetDisplayKeywords(folderType);

            KeywordRecordTypeList foldtypeList = new KeywordRecordTypeList();
            foreach ( KeywordRecordType ketype in folderTypeKeywordRecordTypes )
            {
                KeywordTypeList keyTypeList = new KeywordTypeList();

                foreach ( KeywordType kelist in ketype.KeywordTypes )
                {
                    // Same per-session filter as the document-type overload, applied through the
                    // folder type's container interface.
                    if ( !( ( IKeywordTypeContainer ) folderType ).IsKeywordTypeHiddenForSession( _session, kelist ) )
                    {
                        keyTypeList.Add( kelist );
                    }
                }

                // As with document types, record types are kept even when every keyword type in
                // them is filtered out.
                foldtypeList.Add( new KeywordRecordType( ketype.ID, ketype.Name, keyTypeList ) { Type = ketype.Type } );
            }
            return foldtypeList;
        }

        /// <summary>
        /// The container's edit rule depends on the context; see the typed overloads. Unknown
        /// container types throw instead of returning false.
        /// </summary>
        public bool CanUserEditKeywords( KeywordContext context, ContainerType containerType, long id )
        {
            switch(containerType)
            {
                case ContainerType.Document:
                    IDocument document = Document.FromID(_session, id) ?? throw new DocumentNotFoundException(String.Format("Document ID {0} was not found.", id));
                    return CanUserEditKeywords(context, document);
                case ContainerType.Folder:
                    IFolder folder = Folder.FromID(_session, id) ?? throw new FolderNotFoundException(String.Format("Folder ID {0} was not found.", id));
                    return CanUserEditKeywords( context, folder );
                default:
                    throw new NotSupportedException(String.Format("Container Type is not supported for containter type {0}", (int)containerType));
            }
        }

        public bool CanUserEditKeywords( KeywordContext context, IDocument document )
        {
            // Null gives false here, unlike the read methods, which give null.
            if (document == null)
            {
                return false;
            }
            bool canEditKeywords = false;

            // In the ViewSave context edit rights start as true with no privilege lookup. Every
            // other context reads CanModifyKeywords from the document's privilege flags.
            if(context == KeywordContext.ViewSave)
            {
                canEditKeywords = true;
            }
            else
            {
                canEditKeywords = DocumentUtility.GetDocumentPrivileges(_session, document).IsFlagSet(DocumentPrivilege.CanModifyKeywords );
            }

            //We need to Disallow the users to edit keywords for a HTMLXPS
            using ( _session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> { DocumentPrivilege.CanDelete,
                    DocumentPrivilege.IsImport } ) )
            {
                // The privilege override lasts only for this using block, so it covers just the
                // reads of the latest revision's default rendition and its first page. Whatever
                // the context, a first page whose image type is the read-only HTML form turns
                // editing off.
                if ( document.DefaultRenditionOfLatestRevision.Pages[0].ImageType ==
                     (long)ImageType.ReadOnlyHTMLForm )
                {
                    canEditKeywords = false;
                }
            }

            return canEditKeywords;

        }

        public bool CanUserEditKeywords(KeywordContext context, IFolder folder)
        {
            if (folder == null)
            {
                return false;
            }
            bool canEditKeywords = false;

            // The privilege is checked first, so without it the result stays false however the
            // folder is set up.
            if (User.GetFolderTypePrivileges( _session, FolderPrivilege.CanModifyKeywords, folder.FolderType.ID ) )
            {
                // Editing is blocked when the folder disables keyword editing, or when it is
                // managed and its status is not Enumerated. For example, a managed, Enumerated
                // folder with editing enabled returns true; a managed folder with any other status
                // returns false.
                canEditKeywords = !( folder.DisableKeywordEditing || ( folder.IsManaged && !( folder.FolderManagedStatus == FolderManagedStatus.Enumerated ) ) );
            }

            return canEditKeywords;
        }


        public CascadingDataSetInfoList GetCascadingDataSetInfo( ContainerType containerType, long id )
        {
            // Both document types and folder types are read through the ICascadingDataSetSupported
            // interface, so the result comes from the container's type, not from the container
            // itself.
            ICascadingDataSetSupported cascadingDataSetSupport = null;
            switch ( containerType )
            {
                case ContainerType.Document:
                    cascadingDataSetSupport = ( Document.FromID( _session, id ) ?? throw new DocumentNotFoundException( String.Format( "Document ID {0} was not found.", id ) ) ).DocumentType;
                    break;
                case ContainerType.Folder:
                    cascadingDataSetSupport = ( Folder.FromID( _session, id ) ?? throw new FolderNotFoundException( String.Format( "Folder ID {0} was not found.", id ) ) ).FolderType;
                    break;
                default:
                    throw new NotSupportedException("Container Type is not supported.");
            }
            // A container that resolves but has no type gives null instead of throwing.
            if ( cascadingDataSetSupport == null )
            {
                return null;
            }

            return cascadingDataSetSupport.CascadingDataSetInfos;
        }

        /// <summary>
        /// The ID here is a document type or folder type ID, not a document or folder ID, which is
        /// why type lookups are used below.
        /// </summary>
        public IEnumerable<IKeywordRecord> GetDefaultKeywordRecordsForType(ContainerType containerType, long containerTypeId)
        {
            switch(containerType)
            {
                case ContainerType.Document:
                    IDocumentType documentType = DocumentType.FromID(_session, containerTypeId) ?? throw new DocumentTypeNotFoundException(String.Format("Document Type ID {0} was not found.", containerTypeId));
                    return GetDefaultKeywordRecordsForType(documentType);
                case ContainerType.Folder:
                    IFolderType folderType = FolderType.GetFolderTypes(_session)?.Find(containerTypeId) ?? throw new FolderTypeNotFoundException(String.Format("Folder Type ID {0} was not found.", containerTypeId));
                    return GetDefaultKeywordRecordsForType(folderType);
                default:
                    throw new NotSupportedException(String.Format("Container Type is not supported for containter type {0}", (int)containerType));
            }
        }
        
        public IEnumerable<IKeywordRecord> GetDefaultKeywordRecordsForType( IDocumentType documentType )
        {
            // Starts from the session-filtered record types, so each record holds only keyword
            // types visible to this user.
            IEnumerable<IKeywordRecordType> keywordRecordTypes = GetKeywordRecordTypes(documentType);
            List<IKeywordRecord> keywordRecords = new List<IKeywordRecord>();
            
            foreach (IKeywordRecordType keywordRecordType in keywordRecordTypes)
            {
                List<IKeyword> keywords = new List<IKeyword>();
                
                foreach (IKeywordType keywordType in keywordRecordType.KeywordTypes)
                {
                    // The hidden check is repeated for each keyword type before a keyword is
                    // created for it.
                    if (!((IKeywordTypeContainer)documentType).IsKeywordTypeHiddenForSession(_session, keywordType))
                    {
                        IKeyword keyword = keywordType.CreateKeyword(_session);
                        // Each keyword gets the type's default value for this session and document
                        // type. A value that will not normalize throws InvalidKeywordException
                        // with the keyword type name and the value, so a default that does not fit
                        // its type stops the whole build.
                        if (!keyword.TrySetNormalizedString(keywordType.DefaultValue(_session, documentType)))
                        {
                            throw new InvalidKeywordException(keywordType.Name, keywordType.DefaultValue(_session, documentType));
                        }
                        keywords.Add(keyword);
                    }
                }

                // Records are built through CreateKeywordRecord, so the storage type of each
                // record type decides which record class is made; no record ID is given.
                IKeywordRecord kr = CreateKeywordRecord(keywordRecordType, keywords);
                keywordRecords.Add(kr);
            }
            return keywordRecords;
        }


        public IEnumerable<IKeywordRecord> GetDefaultKeywordRecordsForType( IFolderType folderType )
        {
            IEnumerable<IKeywordRecordType> keywordRecordTypes = GetKeywordRecordTypes(folderType);
            List<IKeywordRecord> keywordRecords = new List<IKeywordRecord>();
            
            foreach (IKeywordRecordType keywordRecordType in keywordRecordTypes)
            {
                List<IKeyword> keywords = new List<IKeyword>();
                
                foreach (IKeywordType keywordType in keywordRecordType.KeywordTypes)
                {
                    if (!((IKeywordTypeContainer)folderType).IsKeywordTypeHiddenForSession(_session, keywordType))
                    {
                        // Folder defaults differ from document defaults: keywords are created
                        // empty, with no default value applied.
                        IKeyword keyword = keywordType.CreateKeyword(_session);
                        keywords.Add(keyword);
                    }
                }

                IKeywordRecord kr = CreateKeywordRecord(keywordRecordType, keywords);
                keywordRecords.Add(kr);
            }
            return keywordRecords;
        }

        /// <summary>
        /// Defaults to HashedKeywordDataOptions.SavedData when the caller gives no options. The
        /// value is passed on to the typed overload for the resolved container.
        /// </summary>
        public IEnumerable<IKeywordRecord> SaveKeywords(ContainerType containerType, long id, IEnumerable<IKeywordRecord> keywordRecords,
                                                        string restrictedKeywordsHash, DateTime newDate, HashedKeywordDataOptions hashedKeywordDataOptions = HashedKeywordDataOptions.SavedData)
        {
            switch(containerType)
            {
                case ContainerType.Document:
                    IDocument document = Document.FromID(_session, id) ?? throw new DocumentNotFoundException(String.Format("Document ID {0} was not found.", id));
                    return SaveKeywords(document, keywordRecords, restrictedKeywordsHash, newDate, hashedKeywordDataOptions);
                case ContainerType.Folder:
                    IFolder folder = Folder.FromID(_session, id) ?? throw new FolderNotFoundException(String.Format("Folder ID {0} was not found.", id));
                    return SaveKeywords(folder, keywordRecords, restrictedKeywordsHash, newDate, hashedKeywordDataOptions);
                default:
                    throw new NotSupportedException(String.Format("Container Type is not supported for containter type {0}", (int)containerType));
            }
        }

        public IEnumerable<IKeywordRecord> SaveKeywords( IDocument document, IEnumerable<IKeywordRecord> keywordRecords,
                                                          string restrictedKeywordsHash, DateTime newDate, HashedKeywordDataOptions hashedKeywordDataOptions = HashedKeywordDataOptions.SavedData )
        {
            if ( document == null )
            {
                return null;
            }

            // The storage calls below need the core Document class, so other IDocument
            // implementations are rejected before any change is made.
            Document documentImpl = document as Document ?? throw new InvalidOperationException("Failed to cast IDocument to Core Document.");

            // Always checked in the Store context. The ViewSave shortcut in CanUserEditKeywords
            // does not apply here, so the privilege and the read-only form page are both checked.
            if ( !CanUserEditKeywords( KeywordContext.Store, document ) )
            {
                throw new KeywordAccessException( "This session does not have Modify Keyword Privileges which is required to modify keywords" );
            }

            // Validate hash of keywordRecords includes Hidden and/or Read-Only data.
            string storedHash = GetRestrictedKeywordsHash(document.DocumentType, Map(keywordRecords), HashedKeywordDataOptions.SavedData);
            // The hash is recomputed from the submitted records with SavedData options and must
            // match the caller's string exactly (invariant culture). A mismatch throws before
            // anything is applied, so a rejected save leaves the document unchanged.
            if ( !string.Equals( restrictedKeywordsHash, storedHash, StringComparison.InvariantCulture ))
            {
                throw new KeywordAccessException( validationFailureExceptionMessage );
            }

            ( ( IKeywordContainer ) document ).ApplyKeywordRecords( keywordRecords );
            // The caller's hash and options go into the storage properties used for the keyword
            // store below.
            DocumentStorageProperties props = new DocumentStorageProperties();
            props.KeywordProperties.RestrictedKeywordsHash = restrictedKeywordsHash;
            props.KeywordProperties.HashedKeywordDataOptions = hashedKeywordDataOptions;

            StorageHandler.StoreKeywordsOnDocument( _session, documentImpl, props );
            // The document date is written only when it differs from newDate. The same properties
            // object is reused, with StorageType set to Update for the second store call.
            if ( newDate.CompareTo( document.DocumentDate ) != 0 )
            {
                documentImpl.DocumentDate = newDate;
                props.DocumentProperties.StorageType = StorageType.Update;
                StorageHandler.StoreDocument( _session, documentImpl, props );
            }
            // Returns the document's records after the store, not the records the caller passed
            // in.
            return documentImpl.KeywordRecords;
        }

        public IEnumerable<IKeywordRecord> SaveKeywords(IFolder folder, IEnumerable<IKeywordRecord> keywordRecords,
                                                        string restrictedKeywordsHash, DateTime newDate, HashedKeywordDataOptions hashedKeywordDataOptions = HashedKeywordDataOptions.SavedData)
        {
            if (folder == null)
            {
                return null;
            }

            // Folder storage uses methods of the core Folder class, so the cast must succeed
            // before the privilege and hash checks run.
            Folder folderImpl = folder as Folder ?? throw new InvalidOperationException("Failed to cast IFolder to Core Folder.");

            if ( !CanUserEditKeywords( KeywordContext.Store, folder ) )
            {
                throw new KeywordAccessException( "This session does not have Modify Keyword Privileges which is required to modify keywords" );
            }

            //validate hash of keywordRecords includes Hidden and/or Read-Only data
            string storedHash = GetRestrictedKeywordsHash(folder.FolderType, Map(keywordRecords), HashedKeywordDataOptions.SavedData);
            // Same exact-match rule as documents: the hash is rebuilt from the submitted records
            // against the folder type, and any difference throws before the folder changes.
            if (!string.Equals(restrictedKeywordsHash, storedHash, StringComparison.InvariantCulture))
            {
                throw new KeywordAccessException(validationFailureExceptionMessage);
            }

            // Records are applied to the folder before StoreKeywords, because the store call
            // writes the records already on the folder object.
            folderImpl.ApplyKeywordRecords(keywordRecords);
            folderImpl.StoreKeywords();

            // If the modified date changes, the folder is renamed by AutoName before StoreFolder,
            // so the stored folder gets both the new date and the new name.
            if (newDate.CompareTo(folderImpl.FolderModifiedDate) != 0)
            {
                folderImpl.FolderModifiedDate = newDate;
                folderImpl.AutoName();
                folderImpl.StoreFolder();
            }
            return folderImpl.KeywordRecords;
        }

        public IDocument ReindexDocument(long documentID, long revisionID, IEnumerable<IKeywordRecord> keywordRecords, string restrictedKeywordsHash, long fileTypeID)
        {
            // The document, the file type and the revision's default rendition must each resolve;
            // a missing one throws its own not-found exception before any storage properties are
            // built.
            Document document = Document.FromID(_session, documentID) ?? throw new DocumentNotFoundException(String.Format("Document ID {0} not found", documentID));
            FileType fileType = FileType.FromID(_session.DataSourceName, fileTypeID) ?? throw new FileTypeNotFoundException(String.Format("File Type ID {0} not found", fileTypeID));
            Rendition rendition = document.Revisions[revisionID].DefaultRendition ?? throw new RenditionDoesNotExistException(String.Format("Rendition ID not found for revision ID {0}", revisionID));
            
            DocumentStorageProperties storageProperties = new DocumentStorageProperties();

            storageProperties.DocumentProperties.Document = document;
            storageProperties.DocumentProperties.Rendition = rendition;
            storageProperties.SystemProperties.FileType = fileType;
            // ChangeFileType is true only when the requested file type differs from the
            // rendition's current one.
            storageProperties.DocumentProperties.ChangeFileType = fileType != ( FileType ) rendition.FileType;
            storageProperties.DocumentProperties.DocumentType = document.DocumentType;

            StorageProvider sp = new StorageProvider(_session);
            // Records are mapped to core objects with the general Map, which looks up record types
            // across the whole data source rather than this document's type.
            storageProperties.KeywordProperties.KeywordRecords = Map(keywordRecords);
            storageProperties.KeywordProperties.RestrictedKeywordsHash = restrictedKeywordsHash;

            // The storage provider returns the reindexed document, which replaces the local
            // reference and is returned to the caller.
            document = sp.ReindexDocument(storageProperties);
            
            return document;            
        }
        
        /// <summary>
        /// Here the ID is a document type or folder type ID. The hash is built against the type's
        /// keyword definitions, not against a stored container.
        /// </summary>
        public string GetRestrictedKeywordsHash(ContainerType containerType, long id, IEnumerable<IKeywordRecord> keywordRecords, Meldanix.Keywords.HashedKeywordDataOptions hashedKeywordDataOptions)
        {
            switch(containerType)
            {
                case ContainerType.Document:
                    IDocumentType documentType = DocumentType.FromID(_session, id) ?? throw new DocumentTypeNotFoundException(String.Format("Document Type ID {0} was not found.", id));
                    return GetRestrictedKeywordsHash(documentType, Map(keywordRecords), hashedKeywordDataOptions);
                case ContainerType.Folder:
                    IFolderType folderType = FolderType.GetFolderTypes(_session)?.Find(id) ?? throw new FolderTypeNotFoundException(String.Format("Folder Type ID {0} was not found.", id));
                    return GetRestrictedKeywordsHash(folderType, Map(keywordRecords), hashedKeywordDataOptions);
                default:
                    throw new NotSupportedException("Container Type is not supported.");
            }
        }

        public string GetRestrictedKeywordsHash( IDocumentType documentType, IEnumerable<IKeywordRecord> keywordRecords, HashedKeywordDataOptions hashedKeywordDataOptions )
        {
            // The type is passed as IKeywordTypeContainer and the records are mapped to core
            // records before the hash utility runs, so record types unknown to the data source
            // make Map return null.
            return HashedKeywordDataUtility.CreateHashedKeywordData(_session, ( IKeywordTypeContainer ) documentType, Map(keywordRecords), hashedKeywordDataOptions);
        }

        public string GetRestrictedKeywordsHash(IFolderType folderType, IEnumerable<IKeywordRecord> keywordRecords, HashedKeywordDataOptions hashedKeywordDataOptions)
        {
            return HashedKeywordDataUtility.CreateHashedKeywordData( _session, ( IKeywordTypeContainer ) folderType, Map( keywordRecords ), hashedKeywordDataOptions );
        }

        /// <summary>
        /// Validates a stored hash entry, found by uuid, against the records, always with SavedData
        /// options. Failure throws InvalidOperationException instead of returning false.
        /// </summary>
        public void ThrowIfHashValidationFailure(string uuid, DocumentType documentType, KeywordRecordList records)
        {
            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(_session.AsAuthContext()).StateStore;
            HashedKeywordDataCache hashedDataCache = new HashedKeywordDataCache(_session, stateStore);
            bool isHashValid = hashedDataCache.ValidateKeywordData(uuid, documentType, records, HashedKeywordDataOptions.SavedData);
            if ( !isHashValid )
            {
                throw new InvalidOperationException("This session does not have Access Restricted Keyword Privileges which is required to create/modify hidden and/or readonly keywords");
            }
        }

        public IKeywordRecord CreateKeywordRecord( IKeywordRecordType keywordRecordType, IEnumerable<IKeyword> keywords, long? recordId = null )
        {
            // Record construction needs the core record type class, so other IKeywordRecordType
            // implementations throw before the keyword list is built.
            KeywordRecordType keywordRecordTypeImpl = keywordRecordType as KeywordRecordType ?? throw new InvalidOperationException("Failed to cast IKeywordRecordType to Core KeywordRecordType.");
            KeywordList keywordListImpl = new KeywordList( keywords );
            switch(keywordRecordType.Type)
            {
                case KeywordStorageType.SingleInstance:
                    return new SingleInstanceKeywordRecord(_session, keywordRecordTypeImpl, keywordListImpl);
                
                case KeywordStorageType.MultiInstance:
                    MultiInstanceKeywordRecord multiInstanceRecord = new MultiInstanceKeywordRecord(_session, keywordRecordTypeImpl, keywordListImpl);
                    // Only multi-instance records take the optional recordId. For example, passing
                    // 42 with a SingleInstance or Standalone type leaves the new record without
                    // that ID.
                    if ( recordId.HasValue )
                    {
                        multiInstanceRecord.ID = recordId.Value;
                    }
                    return multiInstanceRecord;
                
                case KeywordStorageType.Standalone:
                    return new StandaloneKeywordRecord(_session, keywordRecordTypeImpl, keywordListImpl);

                default:
                    throw new NotSupportedException( String.Format("Invalid KeywordStorageType {0} provided.", keywordRecordType.Type) );
            }
        }

        public IKeyword CreateKeyword( IKeywordType keywordType, string value )
        {
            if(keywordType == null)
            {
                return null;
            }

            // The keyword type is looked up again by ID in the session's data source, and null
            // comes back if it is no longer found there.
            KeywordType kt = KeywordType.FromID(_session.DataSourceName, keywordType.ID);
            if (kt == null)
            {
                return null;
            }

            IKeywordValue kv = kt.CreateKeywordValue(_session);
            // The string is normalized into the value with FailureOptions.ReturnNull as the
            // failure mode, and the keyword is then built from that value object.
            kv.TrySetNormalizedValue(value, FailureOptions.ReturnNull);
            return kt.CreateKeyword(_session, kv);
        }

        #region Keyword Cache Related Methods

        /// <summary>
        /// Makes a new KeywordDataCache on every call, over the state store resolved from the
        /// session's auth context. No cache instance is kept between calls.
        /// </summary>
        private KeywordDataCache getKeywordDataCache()
        {
            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(_session.AsAuthContext()).StateStore;
            return new KeywordDataCache(_session, stateStore, new KeywordDataUtility(_session));
        }

        /// <summary>
        /// Returns the ID of the document type to which the keyword record belongs as far as our knowledge has reached.
        /// Zero if the ID cannot be determined unambigously.
        /// </summary>
        public long GetTrackedDocumentTypeId( string keywordGuid )
        {
            return getKeywordDataCache().GetTrackedDocumentTypeId( keywordGuid );
        }

        /// <summary>
        /// Utility function intended to be called when indexing a new document to automatically generate secure
        /// caches for keyword media. This should return the UUID which can be injected into the encrypted field
        /// of the master document.
        /// </summary>
        public string CacheIndexedDocumentKeywordData( IDocument document )
        {
            // Reads the records through the document's IKeywordContainer view and passes the
            // document too, so the cache can tie the stored data to it.
            return getKeywordDataCache().CreateAndStoreRestrictedKeywordData( ( ( IKeywordContainer ) document ).KeywordRecords, document );
        }

        /// <summary>
        /// Perform alterations to a cached set of associated data when a document's keywords change.
        /// </summary>
        public void UpdateKeywordDataCache( string uuid, ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType documentType, long? documentId, ITrackedKeywordData previouslyTrackedData )
        {
            // The previously tracked data and the optional document ID are passed to the cache so
            // it can change an existing entry instead of starting a new one.
            getKeywordDataCache().UpdateAndStoreTrackedKeywordData( uuid, keywordRecords, documentType, documentId, previouslyTrackedData );
        }


        /// <param name="uuid">Cache entry id</param>
        /// <param name="docId">The ID of a committed document</param>
        /// <param name="removeDataFromCache">Whether or not to subtract away the calculations ran against keyword.  Should only pass true if caller is the Core.KeywordRecord object that is being deleted.</param>
        public void ThrowIfCacheValidationFailure( string uuid, IDocumentType docType, ICoreObjectList<IKeywordRecord> keywordRecords, long? docId, bool removeDataFromCache, IDocumentTypeModule documentTypeModule, out ITrackedKeywordData trackedKeywordData )
        {
            // The cache fills trackedKeywordData through the out parameter before any throw, and a
            // false result becomes InvalidOperationException with the shared restricted-keyword
            // message.
            bool success = getKeywordDataCache().ValidateRestrictedKeywordData(uuid, docType, keywordRecords, docId, removeDataFromCache, documentTypeModule, out trackedKeywordData);
            if ( !success )
            {
                throw new InvalidOperationException( validationFailureExceptionMessage );
            }
        }

        public void ThrowIfCacheValidationFailure( string uuid, long docTypeId, ICoreObjectList<IKeywordRecord> keywordRecords, long? docId, bool removeDataFromCache, IDocumentTypeModule documentTypeModule, bool overrideDocTypeSecurity, out ITrackedKeywordData trackedKeywordData )
        {
            // Resolves the document type through the given module, passing overrideDocTypeSecurity
            // through, then runs the same check as the overload above.
            IDocumentType docType = documentTypeModule.GetIDocumentType( docTypeId, overrideDocTypeSecurity );
            ThrowIfCacheValidationFailure( uuid, docType, keywordRecords, docId, removeDataFromCache, documentTypeModule, out trackedKeywordData );
        }

        #endregion

        public KeywordRecordTypeList GetDisplayKeywords( IKeywordTypeContainer keywordTypeContainer )
        {
            // Unlike GetKeywordRecordTypes, this returns the display record types with no
            // per-session hidden filtering.
            return KeywordDisplayUtility.GetDisplayKeywords( keywordTypeContainer );
        }

        public void ThrowIfNoModifyKeywordsPermissionForDocument(Document document, DocumentProperties docProps)
        {
            // The result comes from CheckModifyKeywordsPermission; a false result throws a plain
            // Exception instead of KeywordAccessException.
            bool hasModifyKwPermission = CheckModifyKeywordsPermission(document, docProps);
            if ( !hasModifyKwPermission )
            {
                throw new Exception( "User does not have access to modify Keywords for the specified document." );
            }
        }

        public void ThrowIfNoModifyKeywordsPermissionForFolder(long FolderID)
        {
            // The privilege lookup expects the folder's type ID, so the folder is resolved first.
            IFolder folder = Folder.FromID(_session, FolderID) ?? throw new FolderNotFoundException(String.Format("Folder ID {0} was not found.", FolderID));
            // Uses the same folder-type privilege check as CanUserEditKeywords for folders, but
            // ignores the folder's own keyword editing and managed-status settings.
            bool hasModifyKwPermission = Meldanix.Core.User.GetFolderTypePrivileges(_session, Meldanix.Foldering.FolderPrivilege.CanModifyKeywords, folder.FolderType.ID);
            if (!hasModifyKwPermission)
            {
                throw new Exception("User does not have access to modify Keywords for the specified Folder.");
            }
        }

        public bool CheckModifyKeywordsPermission(Document document, DocumentProperties docProps)
        {
            // In this method the local flag marks that editing is blocked; the method returns its
            // negation.
            bool canEditKwDoc = false;
            bool hasRightsToApplyKw = FlagUtility.IsFlagSet( docProps.RightsInfo.DocumentPrivileges, DocumentPrivilege.CanModifyKeywords );

            // Editing is blocked when the document type disables keyword editing or when the
            // precomputed rights in docProps lack CanModifyKeywords.
            if ( document.DocumentType.Options.DisableKeywordEditing || !hasRightsToApplyKw )
            {
                canEditKwDoc = true;
            }

            bool isHTMLPDFForm = false;

            using ( _session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> { DocumentPrivilege.CanDelete, DocumentPrivilege.IsImport } ) )
            {
                // This override is scoped the same way as in CanUserEditKeywords, and a read-only
                // HTML form on the first page also blocks editing.
                isHTMLPDFForm = document.DefaultRenditionOfLatestRevision.Pages[0].ImageType == ImageType.ReadOnlyHTMLForm;
            }

            if ( isHTMLPDFForm )
            {
                canEditKwDoc = true;
            }

            // For example, rights that include CanModifyKeywords, a type that allows editing and a
            // first page of another image type give true; any one blocking condition gives false.
            return !canEditKwDoc;
        }


        public void ThrowIfKeywordHashIsInvalid(string uuid, DocumentType docType, KeywordRecordList recordList)
        {
            // Validates the same way as ThrowIfHashValidationFailure: a new hashed-data cache over
            // the session's state store, checked with SavedData options.
            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(_session.AsAuthContext()).StateStore;
            HashedKeywordDataCache hashedDataCache = new HashedKeywordDataCache(_session, stateStore);
            bool isHashValid = hashedDataCache.ValidateKeywordData(uuid, docType, recordList, Meldanix.Keywords.HashedKeywordDataOptions.SavedData);
            if ( !isHashValid )
            {
                throw new InvalidOperationException("This session does not have Access Restricted Keyword Privileges which is required to create/modify hidden and/or readonly keywords");
            }
        }

        public void StoreKeywordsOnDocument(string uuid, Document document, KeywordRecordList recordList)
        {
            // Validate that they are allowed to modify hidden and read-only keywords
            ThrowIfKeywordHashIsInvalid(uuid, document.DocumentType, recordList);

            document.ApplyKeywordRecords(recordList);			
            // StoreKeywords runs after the apply, so it writes the newly applied records.
            document.StoreKeywords();
            // Create Folder Manager
            FolderManager folderManager = FolderManager.GetFolderManager(_session);

            // Update manged folders
            folderManager.CreateFolderHierarchyForDocument(document, true, true);
        }

        public void StoreKeywordsOnFolder( Folder folder, KeywordRecordList keywordRecords )
        {
            // Records must be applied to the folder before StoreKeywords, which writes the
            // folder's current records.
            folder.ApplyKeywordRecords( keywordRecords );

            folder.StoreKeywords();
        }

        public void RefreshKeywordsOnDocument(Document document)
        {
            // Both overloads call RefreshKeywords on the document they are given.
            document.RefreshKeywords();
        }

        public void RefreshKeywordsOnDocument(IDocument document)
        {
            document.RefreshKeywords();
        }

        public bool CheckViewKeywordsPermission(DocumentProperties docProps)
        {
            // Reads the view flag from rights already held in docProps; no privilege lookup is
            // made.
            return FlagUtility.IsFlagSet( docProps.RightsInfo.DocumentPrivileges, DocumentPrivilege.IsKeywordView );
        }

        public bool CheckViewKeywordsPermission(Session session, IDocument document )
        {
            // Uses the session passed as an argument, not the module's own session, for the
            // privilege lookup.
            return User.GetDocumentTypePrivileges( session, DocumentPrivilege.IsKeywordView, document );
        }

        public bool KeywordRecordsExistOnDocType(ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType docType)
        {
            foreach (IKeywordRecord kr in keywordRecords)
            {
                // Record types are matched by ID against the document type's record types. The
                // method returns false as soon as one record's type is absent.
                IKeywordRecordType krType = ( ( IKeywordTypeContainer ) docType ).KeywordRecordTypes.FirstOrDefault( recType => recType.ID == kr.KeywordRecordType.ID );

                if ( krType == null )
                {
                    return false;
                }

                foreach ( IKeyword kw in kr.Keywords )
                {
                    // Each keyword's type must belong to the matched record type. An empty record
                    // list passes every check and returns true.
                    if ( krType.KeywordTypes.FirstOrDefault( kwType => kwType.ID == kw.KeywordType.ID ) == null )
                    {
                        return false;
                    }
                }
            }

            return true;

        }

        public ICoreObjectList<IKeywordRecord> SwitchDocumentType( string keywordGuid, ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType sourceDocType, IDocumentType destinationDocType, long? docId, DocumentTypeModule documentTypeModule )
        {
            // The module passes itself to the cache along with the document type module, so the
            // cache can call back into this class while switching types.
            return getKeywordDataCache().SwitchDocumentType( keywordGuid, keywordRecords, sourceDocType, destinationDocType, docId, this, documentTypeModule );
        }
        
        public IList<IKeyword> GetKeywordsOfType(IEnumerable<IKeyword> keywords, long keywordTypeId)
        {
            IList<IKeyword> result = new List<IKeyword>();

            foreach (IKeyword kw in keywords)
            {
                // Matches on keyword type ID only, keeping input order. No match gives an empty
                // list, not null.
                if (kw.KeywordType.ID == keywordTypeId)
                {
                    result.Add(kw);
                }
            }
            return result;
        }

        internal KeywordRecordList Map( IEnumerable<IKeywordRecord> keywordRecords, IDocumentType documentType )
        {
            // Maps against the record types defined for the given document type, so a record whose
            // type is not on that document type makes the whole result null.
            if ( keywordRecords == null || documentType == null )
            {
                return null;
            }

            KeywordRecordTypeList krTypes = KeywordRecordType.GetKeywordRecordTypes( _session.DataSourceName, documentType );

            KeywordRecordList mappedKeywordRecords = new KeywordRecordList();
            foreach ( IKeywordRecord keywordRecord in keywordRecords )
            {
                KeywordRecordType keywordRecordType = krTypes.Find( keywordRecord.KeywordRecordType.ID );
                if ( keywordRecordType == null )
                {
                    // One unknown record type discards the whole list and returns null, not a
                    // partial list.
                    return null;
                }

                KeywordRecord mappedKeywordRecord = Map( _session, keywordRecordType, keywordRecord );
                mappedKeywordRecords.Add( mappedKeywordRecord );
            }

            return mappedKeywordRecords;
        }

        internal KeywordRecordList Map( IEnumerable<IKeywordRecord> keywordRecords )
        {
            if ( keywordRecords == null )
            {
                return null;
            }

            KeywordRecordList mappedKeywords = new KeywordRecordList();
            // Unlike the overload above, record types are looked up across the whole data source,
            // not a single document or folder type.
            KeywordRecordTypeList krTypes = KeywordRecordType.GetKeywordRecordTypes( _session.DataSourceName );

            foreach ( IKeywordRecord keywordRecord in keywordRecords )
            {
                KeywordRecordType keywordRecordType = krTypes.Find( keywordRecord.KeywordRecordType.ID );
                if ( keywordRecordType == null )
                {
                    // As above, one record type that cannot be found gives null for the whole
                    // list.
                    return null;
                }
                KeywordRecord mappedKeywordRecord = Map( _session, keywordRecordType, keywordRecord );
                mappedKeywords.Add( mappedKeywordRecord );
            }

            return mappedKeywords;

        }

        internal KeywordList Map( IEnumerable<IKeyword> keywords )
        {
            if ( keywords == null )
            {
                return null;
            }

            // Wraps the given keywords in a core KeywordList, the same way CreateKeywordRecord
            // builds its list.
            return new KeywordList( keywords );
        }

        internal KeywordRecord Map( Session session, KeywordRecordType keywordRecordType, IKeywordRecord keywordRecord )
        {
            if ( keywordRecordType == null || keywordRecord == null )
            {
                return null;
            }

            // Builds a new core record from the record type and copies the source ID, so the
            // mapped record keeps the identity of the record it came from.
            KeywordRecord kr = keywordRecordType.CreateKeywordRecord( session );

            kr.ID = keywordRecord.ID;
            foreach ( IKeyword keyword in keywordRecord.Keywords )
            {
                // Each keyword is rebuilt from its type in the session's data source. A type that
                // cannot be found makes the record map to null.
                KeywordType keywordType = KeywordType.FromID( session.DataSourceName, keyword.KeywordType.ID );
                if ( keywordType == null )
                {
                    return null;
                }

                Keyword mappedKw = KeywordType.CreateKeyword( session, keywordType );
                // Values are moved as normalized strings, so the new keyword holds the same
                // normalized value as the source keyword.
                mappedKw.SetNormalizedString( keyword.NormalizedValue );
                long currencyFormat = keyword.CurrencyFormatID;
                // A currency format ID of zero is treated as no format. Only Currency keywords
                // with a nonzero ID get a format.
                if ( keywordType.DataType == KeywordDataType.Currency && currencyFormat != 0 )
                {
                    ICurrencyFormat cf = session.CurrencyFormatProvider.GetCurrencyFormatByID( currencyFormat );
                    if ( cf == null )
                    {
                        // A format ID that the session's currency format provider cannot resolve,
                        // or that the keyword will not accept, makes the whole record map to null.
                        return null;
                    }

                    bool currencyFormatSet = mappedKw.TrySetCurrencyFormat( cf );
                    if ( !currencyFormatSet )
                    {
                        return null;
                    }
                }

                kr.AddKeyword( mappedKw );
            }

            return kr;
        }
    }
}
