using System;
using System.IO;
using Meldanix.Keywords;
using Meldanix.Disconnected.Core.Data.Obsolete;
#pragma warning disable EPC34 // Potential capture of loop variable in anonymous (closure) function
#pragma warning disable CS0618 // Type or member is obsolete

namespace Meldanix.Common.Disconnected.Core
{
    /// <summary>
    /// A collection of static string constants related to the Disconnected's Storage Providers
    /// </summary>
    public static class StorageProviderConstants
    {
        /// <summary>
        /// Indicates an invalid file ID.
        /// </summary>
        public const long InvalidFileID = 0;
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Status Types for Field Application Imports.
    /// </summary>
    public enum FieldApplicationImportTypeCategory : long
    {
        /// <summary>
        /// Indicates an unknown import type.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Indicates an imaging import type.
        /// </summary>
        Imaging = 1,

        /// <summary>
        /// Indicates a Forms import type.
        /// </summary>
        Forms = 2,

        /// <summary>
        /// Indicates a Unity Forms import type.
        /// </summary>
        UnityForms = 3
    }

    /// <summary>
    /// Used to provide basic data about a field application.
    /// Used when providing string data.
    /// </summary>
    public interface IFieldApplication
    {
        /// <summary>
        /// Indicates if this field application should be locked out if it has
        /// not been synced recently.
        /// </summary>
        bool IsLockoutEnabled { get; }

        /// <summary>
        /// The number of days before this field application should be locked
        /// out if it has not been synced recently.
        /// </summary>
        long LockoutDays { get; }

        /// <summary>
        /// The local ID of this field application.  This is taken from the SynchronizedObjectWrapper
        /// table.
        /// </summary>
        long LocalID { get; }

        /// <summary>
        /// The name of the field application.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Indicates if this field application is currently locked out
        /// due to not syncing.
        /// </summary>
        bool IsLockedOut { get; }

        /// <summary>
        /// The warninng number of days before this field app should be locked out if it
        /// has not been synced.
        /// </summary>
        long LockoutWarningDays { get; }
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// An interface for accessing a stream generically.
    /// </summary>
    public interface IStreamable
    {
        /// <summary>
        /// Gets the stream associated with this object.
        /// </summary>
        Stream Stream { get; }
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Interface used to access a sync history data.
    /// </summary>
    public interface ISyncHistory
    {
        /// <summary>
        /// The SyncHistory ID.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// The FieldApplicationID for this sync history.
        /// </summary>
        long FieldAppID { get; }

        /// <summary>
        /// The last time this sync was started.
        /// </summary>
        DateTime LastSyncAt { get; }
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Holds both the local document ID and the document's ID on the remote server. These are
    /// separate numbering spaces and must not be compared with each other.
    /// </summary>
    internal interface IWithDocumentID
    {
        long DocumentID { get; set; }
        long RemoteDocumentID { get; set; }
    }
}

namespace Meldanix.Disconnected.Core
{
    internal interface IWithFileID
    {
        /// <summary>
        /// 0 equals StorageProviderConstants.InvalidFileID.
        /// </summary>
        long FileID { get; set; }
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Allows access to the disconnected objects ID that are local only to a particular disconnected server.
    /// </summary>
    public interface IWithLocalID
    {
        /// <summary>
        /// Gets or sets the local ID for this disconnected object.
        /// </summary>
        long LocalID { get; set; }
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Provides the necessary functionality for disconnected objects that can be synchronized.
    /// </summary>
    public interface IWithRemoteID : IWithLocalID
    {
        /// <summary>
        /// Gets the remote ID.
        /// </summary>
        long RemoteID { get; }

        /// <summary>
        /// Resolves an existing local id based on the remote id. If no corresponding local id exists, a new one will be created.
        /// </summary>
        void ResolveLocalID();

        /// <summary>
        /// Gets or sets the remote type this disconnected object represents.
        /// </summary>
        RemoteType RemoteType { get; set; }

        /// <summary>
        /// Creates a reference record object for this disconnected object.
        /// </summary>
        /// <returns>The reference record that was created.</returns>
        ReferenceRecord CreateReferenceRecord();

        /// <summary>
        /// Returns the associated reference record type for this disconnected object.
        /// </summary>
        string RefernceRecordDisconnectedType { get; }
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Possible states of a disconnected record.
    /// </summary>
    public enum RecordStatus
    {
        /// <summary>
        /// Not changed this sync cycle
        /// </summary>
        Unchanged,

        /// <summary>
        /// Newly added this sync cycle.
        /// </summary>
        New,

        /// <summary>
        /// Updated this sync cycle.
        /// </summary>
        Modified,

        /// <summary>
        /// Marked for deletion this sync cycle.
        /// </summary>
        Deleted
    }
}

namespace Meldanix.Disconnected.Core
{

    /// <summary>
    /// RemoteType for the remote objects.
    /// </summary>
    public enum RemoteType
    {
        /// <summary>
        /// Default remote type for all remote objects.
        /// </summary>
        Undefined,

        /// <summary>
        /// Remote Instance
        /// </summary>
        Instance,

        /// <summary>
        /// Remote Configuration
        /// </summary>
        Configuration,

        /// <summary>
        /// An electronic form, sent as both instance and configuration.
        /// </summary>
        ElectronicForm,

        // The briefcase's names: no type set yet (or no override), objects of the OnBase instance
        // and documents, and Unity configuration.
        Invalid = Undefined,
        NONE = Undefined,
        Onbase = Instance,
        Document = Instance,
        Unity = Configuration,
    }
}

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Specifies events that are recorded by the Briefcase Optimization update event log.
    /// </summary>
    public enum UpdateEventType : long
    {
        /// <summary>
        /// Document Update Event - None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Document Update Event - Document Added.
        /// </summary>
        AddedDocument = 1,

        /// <summary>
        /// Document Update Event - Document Page Added.
        /// </summary>
        AddedDocumentPage = 2,

        /// <summary>
        /// Document Update Event - New Note was added.
        /// </summary>
        AddedNewNoteToDocument = 3,

        /// <summary>
        /// Document Update Event - Note Changed.
        /// </summary>
        ModifiedNoteOnDocument = 4,

        /// <summary>
        /// Document Update Event - Removed Note.
        /// </summary>
        RemovedNoteFromDocument = 5,

        /// <summary>
        /// Document Update Event - Applied Keywords.
        /// </summary>
        AppliedKeywordsOnDocument = 6,

        /// <summary>
        /// Document Update Event - Modified Document Page.
        /// </summary>
        ModifiedDocumentPage = 7,

        /// <summary>
        /// Document Update Event - Delete Document.
        /// </summary>
        DeleteDocumentFromLocal = 8,

        /// <summary>
        /// Document Update Event - Added to a folio.
        /// </summary>
        AddDocumentToFolio = 9,

        /// <summary>
        /// Document Update Event - Removed from a folio.
        /// </summary>
        RemoveDocumentFromFolio = 10,

        /// <summary>
        /// Document Update Event - Signed Document from the Briefcase.
        /// </summary>
        SignedDocument = 11,

        /// <summary>
        /// Document Update Event - Printed Document from the Briefcase.
        /// </summary>
        PrintedDocument = 12,

        /// <summary>
        /// Document Update Event - Modified Document.
        /// </summary>
        ModifiedDocument = 13,

        /// <summary>
        /// Document Update Event - Removed Document Page.
        /// </summary>
        RemovedDocumentPage = 14,

        DocumentCreated = AddedDocument,
        DeletedDocument = DeleteDocumentFromLocal,
        Signed = SignedDocument,
        Printed = PrintedDocument
    }
}
