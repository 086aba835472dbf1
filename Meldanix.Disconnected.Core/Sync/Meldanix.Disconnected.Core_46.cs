using System;

using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync.Conflict;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Sync direction enumeration.
    /// </summary>
    public enum SyncDirection
    {
        /// <summary>
        /// Upload only sync direction.
        /// </summary>
        Upload = 0,

        /// <summary>
        /// Download only sync direction.
        /// </summary>
        Download = 1,

        /// <summary>
        /// Sync in both directions.
        /// </summary>
        Both = 2,
    }
}

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Enumeration of the available options to configure the behavior of the SynchronizationManager.
    /// </summary>
    [Flags]
    public enum SyncOptions
    {
        /// <summary>
        /// Indicates no additional options.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates that no instance data should be processed during the sync.
        /// </summary>
        SkipInstanceData = 0x1,

        /// <summary>
        /// Indicates that no configuration data should be processed during the sync.
        /// </summary>
        SkipConfigurationData = 0x2,

        // The sync server's names: configuration alone skips instances, instances alone skip
        // configuration, and both skip nothing.
        ConfigurationOnly = SkipInstanceData,
        InstancesOnly = SkipConfigurationData,
        Both = None,
        // The briefcase's configuration query executor's name.
        Configuration = ConfigurationOnly
    }
}

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Possible sync results
    /// </summary>
    public enum SyncResult { Success, Failure, PartialSuccess }
}

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Enumerates the different sync operations performed during a synchronization of 
    /// disconnected data with a web services.
    /// </summary>
    public enum SyncStage
    {
        /// <summary>
        /// Uploads all of the changes made by this user to the remote server after first
        /// determining if any have conflicted with newer data on the remote server.
        /// </summary>
        UploadingChanges,

        /// <summary>
        /// Performs clean up tasks such as ensuring download IDs are updated, deleting empty
        /// instances of disconnected data, and removing old data from the conflict report.
        /// </summary>
        Cleanup,

        /// <summary>
        /// Downloads instance related data from the remote server.
        /// </summary>
        InstanceData,

        /// <summary>
        /// Downloads configuration related data from the remote server.
        /// </summary>
        ConfigurationData,

        /// <summary>
        /// Performs a conflict check, recording conflicts for later display to the end user.
        /// </summary>
        ConflictSearch,

        /// <summary>
        /// Removes any old data present in the Briefcase data that no longer exists onthe remote server.
        /// </summary>
        RemovingStaleData,

        /// <summary>
        /// Merges the changes made locally and the changes made remotely, if at all possible.
        /// </summary>
        MergingChanges,

        /// <summary>
        /// Persists the merged or downloaded instance data.
        /// </summary>
        SavingNewInstanceData,
    }

    /// <summary>
    /// Wrapped Object types.
    /// </summary>
    public enum WrappedObjectType
    {
        /// <summary>
        /// Unknown wrapped object type.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Document wrapped object type.
        /// </summary>
        [TypeDetail(typeof(Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject))] Document = 1,

        /// <summary>
        /// Folio wrapped object type
        /// </summary>
        [TypeDetail(typeof(Envelope))] Envelope = 2,

        /// <summary>
        /// Custom Query wrapped object type.
        /// </summary>
        [TypeDetail(typeof(Meldanix.Common.Disconnected.Core.CustomQuery))] CustomQuery = 3,

        /// <summary>
        /// Electronic Form wrapped object type.
        /// </summary>
        [TypeDetail(typeof(EForm))] ElectronicForm = 4,

        /// <summary>
        /// Document page wrapped object type.
        /// </summary>
        [TypeDetail(typeof(DocumentPageDataObject))] DocumentPage = 5,

        /// <summary>
        /// Document Type group wrapped object type.
        /// </summary>
        [TypeDetail(typeof(DocumentTypeGroup))] DocumentTypeGroup = 6,

        /// <summary>
        /// Document Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(Meldanix.Disconnected.Core.Data.Obsolete.DocumentTypeDataObject))] DocumentType = 7,

        /// <summary>
        /// File Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FileTypeDataObject))] FileType = 8,

        /// <summary>
        /// Keyword Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(Meldanix.Disconnected.Core.Data.Obsolete.KeywordTypeDataObject))] KeywordType = 9,

        /// <summary>
        /// KeySet wrapped object type.
        /// </summary>
        [TypeDetailAttribute( typeof( KeySet ) )]
        KeySet = 10,

        /// <summary>
        /// Currency Format Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(CurrencyFormat))] CurrencyFormat = 11,

        /// <summary>
        /// None wrapped object type.
        /// </summary>
        None = 12,

        /// <summary>
        /// Note wrapped object type.
        /// </summary>
        [TypeDetail(typeof(NoteDataObject))] Note = 13,

        /// <summary>
        /// Note Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(NoteTypeDataObject))] NoteType = 14,

        /// <summary>
        /// Field Application wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FieldApplication))] FieldApplication = 15,

        /// <summary>
        /// Field Application Import Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FieldApplicationImportType))] FieldApplicationImportType = 16,

        /// <summary>
        /// Field Application Setting wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FieldApplicationSetting))] FieldApplicationSetting = 17,

        /// <summary>
        /// Field Document Type wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FieldDocumentType))] FieldDocumentType = 18,

        /// <summary>
        /// Field Application KeywordSet wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FieldApplicationKeywordSet))] FieldApplicationKeywordSet = 19,

        /// <summary>
        /// Font Setting wrapped object type.
        /// </summary>
        [TypeDetail(typeof(FontSettings))] FontSettings = 20,
        /// <summary>
        /// This member, ObjectWrapper, Permission, the signature types and the last three carry no
        /// TypeDetail attribute.
        /// </summary>
        FieldApplicationDocumentQuery = 21,

        /// <summary>
        /// Object wrapper wrapped object type.
        /// </summary>
        ObjectWrapper = 22,

        /// <summary>
        /// Permission wrapped object type.
        /// </summary>
        Permission = 23,

        /// <summary>
        /// Folio wrapped object type.
        /// </summary>
        [TypeDetail(typeof(Briefcase.FolioDataObject))]  Folio = 24,

        /// <summary>
        /// User Group wrapped object type.
        /// </summary>
        [TypeDetail(typeof(UserGroup))] UserGroup = 25,

        /// <summary>
        /// System Property wrapped object type.
        /// </summary>
        [TypeDetail(typeof(SystemProperties))] SystemProperties = 26,

        /// <summary>
        /// Signature field wrapped object type.
        /// </summary>
        SignatureField = 27,

        /// <summary>
        /// Signature Instance wrapped object type.
        /// </summary>
        SignatureInstance = 28,

        /// <summary>
        /// Related Signature Field wrapped object type.
        /// </summary>
        RelatedSignatureField = 29,

        [TypeDetail(typeof(UnityForms.UnityFormDataObject))]
        UnityFormDataObject = 30,
        QueueDataObject = 31,
        SynchronizedKeySet = 32,
        /// <summary>
        /// Values run from 0 to 34 without gaps. default(WrappedObjectType) is Unknown, not None,
        /// which is 12.
        /// </summary>
        User = 33,
        // The server's sync query for a page processor's options (page quality); no caller or
        // data gives its number, so it takes the next one.
        PageProcessorOptions = 34,
        // The briefcase's Unity form processor wraps the Unity form data object; its processor
        // for plain disconnected objects has no number in any source, so it takes the next one.
        UnityForm = UnityFormDataObject,
        DisconnectedObject = 35
    }
}

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// Represents the synchronization state of an item (such as a document, field app, or folio)
    /// </summary>
    public enum AcceptedItemStatus
    {
        /// <summary>
        /// Indicates that the item is the same as the item in the Webservice, regardless of local changes.
        /// </summary>
        SameAsRemote,

        /// <summary>
        /// Indicates that the item is the same as the item locally, regardless of changes on the Webservice.
        /// </summary>
        SameAsLocal,

        /// <summary>
        /// Indicates that the item is a combination of local changes and remote changes.
        /// </summary>
        Modified
    }

    /// <summary>
    /// Status enumeration used by the conflict resolution API.
    /// </summary>
    public enum ChangeStatus
    {
        /// <summary>
        /// An update has occured only on the server
        /// </summary>
        NewRevision,

        /// <summary>
        /// Lists active conflicts
        /// </summary>
        Conflict,

        /// <summary>
        /// An update has occured on both the server and the client.  
        /// This data must be merged if we 'accept changes'
        /// </summary>
        Update,

        /// <summary>
        /// Lists conflicts that have been merged locally
        /// </summary>
        Merged,

        /// <summary>
        /// Lists new documents
        /// </summary>
        New,

        /// <summary>
        /// Changes that have been deleted on the server.
        /// </summary>
        Deleted,

        /// <summary>
        /// No corresponding record was found on the remote server.  Nothing will
        /// be done with this report entry.
        /// </summary>
        NoRemoteChange
    }

    /// <summary>
    /// IDocumentChange definition
    /// </summary>
    public interface IDocumentChange
    {
        /// <summary>
        /// Applies the options that are specified what data we should
        /// and shouldn't include.
        /// </summary>
        /// <param name="options">The options to be used when saving.</param>
        void ApplyOptions( Sync.Managers.SynchronizationManagerOptions options );

        /// <summary>
        /// Save the document
        /// </summary>
        void Save();

        #region Public properties

        /// <summary>
        /// Gets the item type.
        /// </summary>
        ItemType ItemType { get; }

        /// <summary>
        /// Gets the change status.
        /// </summary>
        ChangeStatus ChangeStatus { get; }

        /// <summary>
        /// Gets the local document.
        /// </summary>
        Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject LocalDocument { get; }

        /// <summary>
        /// Gets the remote document.
        /// </summary>
        Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject RemoteDocument { get; }

        /// <summary>
        /// Gets the detail.
        /// </summary>
        string Detail { get; }

        #endregion
    }
}

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// The status of the conflict detail item.
    /// </summary>
    public enum ItemStatus
    {
        /// <summary>
        /// This item is a new item
        /// </summary>
        New = 0,
        /// <summary>
        /// This item has beend deleted
        /// </summary>
        Deleted,
        /// <summary>
        /// This item has been modified
        /// </summary>
        Modifed,
        /// <summary>
        /// This item has not been modified or deleted
        /// </summary>
        Unchanged,
        /// <summary>
        /// This item does not exist
        /// </summary>
        NonExistant
    }
}

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// Types of items that a sync can get conflict information
    /// for.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// A document
        /// </summary>
        Document = 0,
        /// <summary>
        /// A keyword
        /// </summary>
        Keyword,
        /// <summary>
        /// A keywordrecord
        /// </summary>
        KeywordRecord,
        /// <summary>
        /// A note
        /// </summary>
        Note,
        /// <summary>
        /// A document page
        /// </summary>
        DocumentPage
    }
}
