/*
 * Supplies literal key strings, grouped into nested static classes by service area. Every member
 * is a const string, so each use site gets the literal built in at compile time, and no instance,
 * field storage or initialization order is involved. The same literal often appears in several
 * groups, and within a group several members can differ only by letter case. Each member is
 * independent, so editing one value leaves every other group and member unchanged. Callers pick
 * the group for the area they work with and must choose the member whose value matches the needed
 * key character for character, because the value, not the name, is what gets produced.
 */
using System;

namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contains all the constant strings necessary to communicate with the appropriate Unity Service.
    /// </summary>
    internal static class ServiceParameters
    {
        /// <summary>
        /// Keys for user, user group, license and security keyword administration calls. In this
        /// group every value equals its member name, so the member name shows the exact casing of
        /// the key.
        /// </summary>
        internal static class Administration
        {
            public const string displayName = "displayName";
            public const string emailAddress = "emailAddress";
            public const string groupNums = "groupNums";
            public const string isUsername = "isUsername";
            public const string keyword = "keyword";
            public const string keywordOperator = "keywordOperator";
            public const string keywordPrincipal = "keywordPrincipal";
            public const string keywordType = "keywordType";
            /// <summary>
            /// LicenseToggle, NamedLicenses, NamedUserLicense and NamedUserLicenseID begin with a
            /// capital letter while namedClient, namedUserError and namedUserLicenses do not, and
            /// each spelling is a separate key.
            /// </summary>
            public const string LicenseToggle = "LicenseToggle";
            public const string list = "list";
            public const string namedClient = "namedClient";
            public const string NamedLicenses = "NamedLicenses";
            public const string namedUserError = "namedUserError";
            public const string NamedUserLicense = "NamedUserLicense";
            public const string NamedUserLicenseID = "NamedUserLicenseID";
            public const string namedUserLicenses = "namedUserLicenses";
            public const string namedWorkflow = "namedWorkflow";
            public const string namedWorkView = "namedWorkView";
            public const string newDisplayName = "newDisplayName";
            public const string newUserID = "newUserID";
            public const string newUserName = "newUserName";
            public const string password = "password";
            /// <summary>
            /// changePasswordAtLogin and integratedSecurityLogonOnly sit outside the alphabetical
            /// order the rest of this group follows; declaration order of constants has no effect
            /// on their values or use.
            /// </summary>
            public const string changePasswordAtLogin = "changePasswordAtLogin";
            public const string primaryUserGroupID = "primaryUserGroupID";
            public const string principalNum = "principalNum";
            public const string realName = "realName";
            public const string securityKeywords = "securityKeywords";
            public const string templateUserGroupID = "templateUserGroupID";
            public const string templateUserID = "templateUserID";
            public const string user = "user";
            public const string UserGroup = "UserGroup";
            /// <summary>
            /// usergroupID, userGroupID and UserGroupID are three distinct strings that differ only
            /// in case; under ordinal comparison, which C# string equality and a default
            /// string-keyed Dictionary use, they never match each other, so swapping one for
            /// another changes the key produced.
            /// </summary>
            public const string usergroupID = "usergroupID";
            public const string userGroupID = "userGroupID";
            public const string UserGroupID = "UserGroupID";
            public const string UserGroupIDs = "UserGroupIDs";
            public const string UserGroupName = "UserGroupName";
            public const string userGroups = "userGroups";
            public const string userId = "userId";
            public const string userName = "userName";
            public const string userNum = "userNum";
            public const string integratedSecurityLogonOnly = "integratedSecurityLogonOnly";
        }

        /// <summary>
        /// Batch-level keys. batchType and BatchType both exist and differ only in case, and every
        /// value here equals its member name.
        /// </summary>
        internal static class Batch
        {
            public const string batchID = "batchID";
            public const string batchInfo = "batchInfo";
            public const string BatchList = "BatchList";
            public const string BatchName = "BatchName";
            public const string BatchStatus = "BatchStatus";
            public const string batchType = "batchType";
            public const string BatchType = "BatchType";
            public const string DocID = "DocID";
            public const string ID = "ID";
            public const string ScanQueueID = "ScanQueueID";
            public const string Type = "Type";
            public const string UpdateAutoName = "UpdateAutoName";
        }

        /// <summary>
        /// Keys describing a chart data field: its ID, whether it requires an assigning authority,
        /// its keyword type ID and the keyword type ID for that authority.
        /// </summary>
        internal static class ChartDataField
        {
            public const string ID = "ID";
            public const string RequiresAssigningAuthority = "RequiresAssigningAuthority";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string AssigningAuthorityKeywordTypeID = "AssigningAuthorityKeywordTypeID";
            public const string ChartMetaData = "ChartMetaData";
        }

        /// <summary>
        /// Keys shared across general document, keyword and list calls. Unlike most groups, several
        /// members here produce values that differ from their names, so the value is what must be
        /// checked when matching a key.
        /// </summary>
        internal static class Core
        {
            public const string acceptDeletedUser = "acceptDeletedUser";
            public const string Comment = "Comment";
            public const string count = "count";
            public const string defaultValue = "defaultValue";
            public const string DiskgroupID = "DiskgroupID";
            public const string Document = "Document";
            public const string DocumentDate = "DocumentDate";
            public const string DocumentID = "DocumentID";
            /// <summary>
            /// DocumentType yields the two-letter key "dt", not "DocumentType"; DocumentTypeID next
            /// to it keeps its full spelling, so the two are not interchangeable.
            /// </summary>
            public const string DocumentType = "dt";
            public const string DocumentTypeID = "DocumentTypeID";
            /// <summary>
            /// DocumentTypeListCount yields "ct", while the separate count member holds the full
            /// word "count", so code using one will not match the other.
            /// </summary>
            public const string DocumentTypeListCount = "ct";
            public const string excludedIDs = "excludedIDs";
            public const string ExpandKeysets = "ExpandKeysets";
            public const string Extensions = "Extensions";
            /// <summary>
            /// The value matches the name of the FieldSerializationVersion enum, and
            /// Document.FieldSerializationVersion holds the same literal.
            /// </summary>
            public const string FieldSerializationVersion = "FieldSerializationVersion";
            public const string FileTypeID = "FileTypeID";
            public const string Flavor = "Flavor";
            /// <summary>
            /// gList yields all-lowercase "glist", so the capital L in the member name is not part
            /// of the key.
            /// </summary>
            public const string gList = "glist";
            public const string Height = "Height";
            public const string id = "id";
            public const string ids = "ids";
            public const string ImageModifications = "ImageModifications";
            public const string isGlobal = "isGlobal";
            public const string IsValid = "IsValid";
            public const string item = "item";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string ktID = "ktID";
            public const string list = "list";
            public const string MarkupText = "MarkupText";
            public const string MarkupTextFontSettings = "MarkupTextFontSettings";
            public const string Metric = "Metric";
            public const string Modification = "Modification";
            public const string ModPackage = "ModPackage";
            public const string name = "name";
            public const string names = "names";
            /// <summary>
            /// options and Options differ only in the case of the first letter and are separate
            /// keys; the same holds for status and Status below.
            /// </summary>
            public const string options = "options";
            public const string Options = "Options";
            public const string Page = "Page";
            public const string ParentDocumentID = "ParentDocumentID";
            public const string partialValue = "partialValue";
            public const string PostData = "PostData";
            public const string PurgeFlags = "PurgeFlags";
            public const string RenditionID = "RenditionID";
            public const string result = "result";
            public const string RevisionID = "RevisionID";
            public const string status = "status";
            public const string Status = "Status";
            public const string streamedFile = "streamedFile";
            public const string StreamedFileList = "StreamedFileList";
            public const string TextEncoding = "TextEncoding";
            public const string UseColor = "UseColor";
            public const string user = "user";
            public const string userId = "userId";
            public const string UserID = "UserID";
            public const string userName = "userName";
            /// <summary>
            /// Users yields lowercase "users", whereas user, userId, UserID and userName each equal
            /// their member names.
            /// </summary>
            public const string Users = "users";
            public const string Value = "Value";
            public const string Width = "Width";
            public const string X = "X";
            public const string Y = "Y";
        }

        /// <summary>
        /// Keys for retrieving and rendering document content: output format, page selection,
        /// overlays, note rendering and offsets. Every value in this group equals its member name.
        /// </summary>
        internal static class DataProvider
        {
            public const string CompressionQuality = "CompressionQuality";
            public const string ContentType = "ContentType";
            public const string DisplayTypeID = "DisplayTypeID";
            public const string DocumentID = "DocumentID";
            public const string DotsPerInch = "DotsPerInch";
            public const string FileTypeID = "FileTypeID";
            public const string maxDocs = "maxDocs";
            public const string Options = "Options";
            public const string Overlay = "Overlay";
            public const string OverlayAllPages = "OverlayAllPages";
            /// <summary>
            /// page and maxDocs are the only keys in this group that begin with a lowercase letter.
            /// </summary>
            public const string page = "page";
            public const string PageRange = "PageRange";
            public const string PreserveFormFeeds = "PreserveFormFeeds";
            public const string RenderNoteAnnotations = "RenderNoteAnnotations";
            public const string RenderNoteText = "RenderNoteText";
            public const string Results = "Results";
            public const string RevisionID = "RevisionID";
            public const string SearchString = "SearchString";
            public const string XOffset = "XOffset";
            public const string YOffset = "YOffset";
        }

        /// <summary>
        /// Keys for document retrieval, query paging, revisions, page edits and metadata. Doc
        /// yields "Document", so this member name is shorter than the key it produces.
        /// </summary>
        internal static class Document
        {
            public const string columnInfo = "columnInfo";
            public const string count = "count";
            public const string CreatedBy = "CreatedBy";
            public const string DateStored = "DateStored";
            public const string Doc = "Document";
            public const string docID = "docID";
            public const string DocumentDate = "DocumentDate";
            public const string DocumentID = "DocumentID";
            public const string documentInfo = "documentInfo";
            public const string DocumentProperties = "DocumentProperties";
            public const string Extensions = "Extensions";
            public const string Fields = "Fields";
            public const string FieldSerializationVersion = "FieldSerializationVersion";
            public const string FileTypeID = "FileTypeID";
            public const string includeKeywords = "includeKeywords";
            public const string InsertBeforePageIndex = "InsertBeforePageIndex";
            /// <summary>
            /// LatestAllowedRevisionID and LatestAllowedRevID produce different strings, as do
            /// MaximumRevisionID and MaxRevID below; each pair is two separate keys, and each value
            /// equals its own member name.
            /// </summary>
            public const string LatestAllowedRevisionID = "LatestAllowedRevisionID";
            public const string LatestAllowedRevID = "LatestAllowedRevID";
            public const string LockTime = "LockTime";
            public const string maxDocs = "maxDocs";
            public const string MaximumRevisionID = "MaximumRevisionID";
            public const string MaxRevID = "MaxRevID";
            public const string MetaData = "MetaData";
            public const string ModPackage = "ModPackage";
            public const string NewPageCount = "NewPageCount";
            public const string PageIndex = "PageIndex";
            public const string PageIndices = "PageIndices";
            public const string pagesize = "pagesize";
            public const string PagesToDelete = "PagesToDelete";
            /// <summary>
            /// PagingGUID here ends in all-caps "GUID", while Indexing.PagingGuid ends in "Guid";
            /// the two values are not equal under ordinal comparison.
            /// </summary>
            public const string PagingGUID = "PagingGUID";
            public const string query = "query";
            public const string results = "results";
            public const string retrieveColumns = "retrieveColumns";
            public const string retrieveKeywords = "retrieveKeywords";
            public const string retrieveNotes = "retrieveNotes";
            public const string retrieveRevisions = "retrieveRevisions";
            public const string RevisionID = "RevisionID";
            public const string revisions = "revisions";
            public const string Rotations = "Rotations";
            public const string Status = "Status";
            public const string StreamedFileList = "StreamedFileList";
            public const string versions = "versions";
        }

        /// <summary>
        /// Keys for document history queries. Most members map to short values rather than their
        /// names: FromDate yields "frDt", ToDate "toDt", UserID "uID", QueueID "qID", LifeCycleID
        /// "lcID" and Options "opt".
        /// </summary>
        internal static class DocumentHistory
        {
            /// <summary>
            /// DocumentID, Log and LogMessage keep their full names as values, and ID is lowercased
            /// to "id".
            /// </summary>
            public const string DocumentID = "DocumentID";
            public const string FromDate = "frDt";
            public const string ID = "id";
            public const string LifeCycleID = "lcID";
            public const string Log = "Log";
            public const string LogMessage = "LogMessage";
            public const string Options = "opt";
            public const string QueueID = "qID";
            public const string ToDate = "toDt";
            public const string UserID = "uID";
        }

        /// <summary>
        /// Keys for check-out data, comments, extensions and revisions. DocID and DocumentID are
        /// both present and produce different strings.
        /// </summary>
        internal static class EDM
        {
            public const string AllUsers = "AllUsers";
            public const string CheckedOutUserID = "CheckedOutUserID";
            public const string CheckOutComment = "CheckOutComment";
            public const string CheckOutData = "CheckOutData";
            public const string Comment = "Comment";
            public const string DocID = "DocID";
            public const string DocumentID = "DocumentID";
            public const string Extension = "Extension";
            public const string FileTypeID = "FileTypeID";
            public const string results = "results";
            public const string RevisionID = "RevisionID";
            public const string Status = "Status";
            public const string StreamedFileList = "StreamedFileList";
            public const string VersionName = "VersionName";
        }

        /// <summary>
        /// Keys for envelopes, their document lists, their users and their shares.
        /// </summary>
        internal static class Envelopes
        {
            public const string DL = "DL";
            public const string Doc = "Doc";
            public const string DocumentList = "DocumentList";
            public const string Envelope = "Envelope";
            public const string EnvelopeID = "EnvelopeID";
            /// <summary>
            /// EnvelopeList yields "Envelopes" and EnvelopeUsers yields "EnvelopeUserList";
            /// likewise Permissions yields lowercase "permissions" and PermissionsFlags yields
            /// "PermissionFlags" without the s after Permission, so these names cannot be used to
            /// infer their keys.
            /// </summary>
            public const string EnvelopeList = "Envelopes";
            public const string EnvelopeName = "EnvelopeName";
            public const string EnvelopeUsers = "EnvelopeUserList";
            public const string flags = "flags";
            public const string ID = "ID";
            public const string Permissions = "permissions";
            public const string PermissionsFlags = "PermissionFlags";
            public const string Share = "Share";
            public const string Shares = "Shares";
            /// <summary>
            /// uID and UserID are separate keys; uID has the same value as DocumentHistory.UserID.
            /// </summary>
            public const string uID = "uID";
            public const string UserID = "UserID";
        }

        /// <summary>
        /// Keys for folder browsing, folder contents and privilege checks.
        /// </summary>
        internal static class Folder
        {
            /// <summary>
            /// DocID yields "DocumentID" with a capital D while DocumentID yields "documentID" with
            /// a lowercase d, so the value of each must be read before choosing which member to
            /// reference.
            /// </summary>
            public const string DocID = "DocumentID";
            public const string DocumentID = "documentID";
            public const string Documents = "Documents";
            public const string FileCabinets = "FileCabinets";
            public const string folder = "folder";
            public const string folderID = "folderID";
            /// <summary>
            /// folderID and FolderID differ only in case and are separate keys, and FolderString
            /// yields "Folder".
            /// </summary>
            public const string FolderID = "FolderID";
            public const string Folders = "Folders";
            public const string FolderString = "Folder";
            public const string FolderTypeID = "FolderTypeID";
            public const string id = "id";
            public const string IsAllowed = "IsAllowed";
            public const string item = "item";
            public const string maxFolders = "maxFolders";
            public const string ModPackage = "ModPackage";
            public const string name = "name";
            public const string parentID = "parentID";
            public const string PrivilegeFlags = "PrivilegeFlags";
            /// <summary>
            /// Query, Results, RetrieveKeywords and TypeID yield values that begin with a lowercase
            /// letter, so their capitalized member names do not show the keys produced.
            /// </summary>
            public const string Query = "query";
            public const string Results = "results";
            public const string RetrieveKeywords = "retrieveKeywords";
            public const string TypeID = "typeID";
        }

        /// <summary>
        /// Keys for gateway server lookups, with a document identified by DocumentID, RevisionID
        /// and FileTypeID.
        /// </summary>
        internal static class Gateway
        {
            public const string DocumentID = "DocumentID";
            public const string FileTypeID = "FileTypeID";
            public const string GatewayServerID = "GatewayServerID";
            public const string list = "list";
            public const string RevisionID = "RevisionID";
        }

        /// <summary>
        /// Keys for indexing batches and unindexed documents, including paging and batch
        /// transitions. Every value in this group equals its member name.
        /// </summary>
        internal static class Indexing
        {
            public const string BatchID = "BatchID";
            public const string BatchTypeID = "BatchTypeID";
            public const string Comment = "Comment";
            public const string Complete = "Complete";
            public const string DocumentDate = "DocumentDate";
            public const string DocumentID = "DocumentID";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string ExpandKeysets = "ExpandKeysets";
            public const string Extensions = "Extensions";
            public const string FileTypeID = "FileTypeID";
            public const string IndexingBatch = "IndexingBatch";
            public const string list = "list";
            public const string ModPackage = "ModPackage";
            public const string pagesize = "pagesize";
            public const string PagingGuid = "PagingGuid";
            public const string retrieveKeywords = "retrieveKeywords";
            public const string Status = "Status";
            public const string StreamedFileList = "StreamedFileList";
            public const string UnindexedDocument = "UnindexedDocument";
            public const string BatchTransitionMethod = "BatchTransitionMethod";
            public const string TransitionBatch = "TransitionBatch";
        }

        /// <summary>
        /// Keys for keyset data. KeySetData, KeySetDataID, Keywords, KsdID, Primary, PrimaryList
        /// and Success all yield values that begin with a lowercase letter even though their member
        /// names are capitalized.
        /// </summary>
        internal static class KeysetData
        {
            public const string ID = "ID";
            public const string KeySetData = "keysetData";
            public const string KeySetDataID = "keysetDataID";
            /// <summary>
            /// KeySetID yields "KeysetID" with a lowercase s, unlike the capital S in the member
            /// name.
            /// </summary>
            public const string KeySetID = "KeysetID";
            public const string Keywords = "keywords";
            public const string KsdID = "ksdID";
            public const string Primary = "primary";
            public const string PrimaryList = "primaryList";
            public const string Success = "success";
        }

        /// <summary>
        /// Keys for sending a mail message: subject, body, read-receipt flag, recipients by user ID
        /// and user group ID, and attached document IDs.
        /// </summary>
        internal static class Mail
        {
            public const string AttachmentDocumentIDs = "AttachmentDocumentIDs";
            public const string MessageBody = "MessageBody";
            public const string MessageRequiresReadReceipt = "MessageRequiresReadReceipt";
            public const string MessageSubject = "MessageSubject";
            public const string SendToUserGroupIDs = "SendToUserGroupIDs";
            public const string SendToUserIDs = "SendToUserIDs";
        }

        /// <summary>
        /// Keys for adding, removing and reading notes, along with note text, title, type,
        /// privileges, position and size.
        /// </summary>
        internal static class Notes
        {
            public const string AddedNotes = "AddedNotes";
            public const string AddedStapleNotes = "AddedStapleNotes";
            /// <summary>
            /// DocumentID yields "DocId", NoteID yields "NoteId", NoteList yields "Notes" and Note
            /// yields lowercase "note", so none of these four can be derived from its member name.
            /// </summary>
            public const string DocumentID = "DocId";
            public const string Height = "Height";
            public const string IsAllowed = "IsAllowed";
            public const string Note = "note";
            public const string NoteID = "NoteId";
            public const string NoteList = "Notes";
            public const string NoteTypeID = "NoteTypeID";
            public const string Privileges = "Privileges";
            public const string RemovedNotes = "RemovedNotes";
            public const string Text = "Text";
            public const string Title = "Title";
            public const string Width = "Width";
            public const string X = "X";
            public const string Y = "Y";
        }

        /// <summary>
        /// Keys for partial list results, kept separate as ids, names, items and global items.
        /// </summary>
        internal static class PartialLists
        {
            public const string ids = "ids";
            public const string names = "names";
            public const string items = "items";
            public const string globalItems = "globalItems";
        }

        /// <summary>
        /// Keys for print jobs. Every member except SingleJob yields a value beginning with a
        /// lowercase letter, so PrintQueueID yields "printQueueId" and Name yields "name".
        /// </summary>
        internal static class Print
        {
            /// <summary>
            /// The ID endings differ: DocumentID yields "docID", while DocumentIDList,
            /// PrintFormatID and PrintQueueID yield values ending in "Id".
            /// </summary>
            public const string DocumentID = "docID";
            public const string DocumentIDList = "documentIdList";
            public const string ID = "id";
            public const string Item = "item";
            public const string Name = "name";
            public const string NumberCopies = "numberCopies";
            public const string Orientation = "orientation";
            public const string PageEnd = "pageEnd";
            public const string PageStart = "pageStart";
            public const string PrintAnnotationOnDocument = "printAnnotationOnDocument";
            public const string PrintFormatID = "printFormatId";
            public const string PrintInColor = "printInColor";
            public const string PrintJob = "printJob";
            public const string PrintNoteTextAfterDocument = "printNoteTextAfterDocument";
            public const string PrintNoteWindowOnDocument = "printNoteWindowOnDocument";
            public const string PrintOverlay = "printOverlay";
            public const string PrintQueueID = "printQueueId";
            public const string PrintRange = "printRange";
            public const string SingleJob = "SingleJob";
        }

        /// <summary>
        /// Keys for processor batch counts: the batch ID, the total document count and the
        /// unindexed document count, with the last two holding the same values as in ScanBatch.
        /// </summary>
        internal static class ProcessorBatch
        {
            public const string BatchID = "BatchID";
            public const string totalDocCount = "totalDocCount";
            public const string unindexedDocCount = "unindexedDocCount";
        }

        /// <summary>
        /// Keys for role lookups and assignments. Every value begins with a lowercase letter, so
        /// Result yields "result" and RoleID yields "roleID"; roleIDList is the only member whose
        /// name already equals its value.
        /// </summary>
        internal static class Role
        {
            public const string Result = "result";
            public const string RoleElement = "roleElement";
            public const string RoleID = "roleID";
            public const string roleIDList = "roleIDList";
            public const string RoleName = "roleName";
            public const string Roles = "roles";
            public const string UserID = "userID";
            public const string UserIDList = "userIDList";
            public const string UserName = "userName";
        }

        /// <summary>
        /// Keys for scan batch queries, locking and counts. Every value equals its member name, and
        /// DL, Doc and DocumentList hold the same values as in Envelopes.
        /// </summary>
        internal static class ScanBatch
        {
            public const string BatchID = "BatchID";
            public const string batchInfo = "batchInfo";
            public const string batchLockStatus = "batchLockStatus";
            public const string BatchName = "BatchName";
            public const string BatchStatus = "BatchStatus";
            public const string BatchStatusIDs = "BatchStatusIDs";
            public const string BatchTypeID = "BatchTypeID";
            public const string DL = "DL";
            public const string Doc = "Doc";
            public const string DocumentList = "DocumentList";
            public const string ID = "ID";
            public const string InternalLockStatus = "InternalLockStatus";
            public const string results = "results";
            public const string ScanQueueID = "ScanQueueID";
            public const string ScanQueueIDs = "ScanQueueIDs";
            public const string totalDocCount = "totalDocCount";
            public const string unindexedDocCount = "unindexedDocCount";
            public const string User = "User";
        }

        /// <summary>
        /// The single key for scan format lists.
        /// </summary>
        internal static class ScanFormat
        {
            public const string list = "list";
        }

        /// <summary>
        /// Keys for scan queue lists and items. Name yields lowercase "name", while ID and
        /// ScanQueueID keep their capitals.
        /// </summary>
        internal static class ScanQueue
        {
            public const string ID = "ID";
            public const string item = "item";
            public const string list = "list";
            public const string Name = "name";
            public const string ScanQueueID = "ScanQueueID";
        }

        /// <summary>
        /// Keys for establishing and describing a session: credentials, tokens, data source,
        /// institution, current user and system properties. Every value equals its member name.
        /// </summary>
        internal static class Session
        {
            public const string AccessToken = "AccessToken";
            public const string ApplicationIdentity = "ApplicationIdentity";
            public const string CacheKey = "CacheKey";
            public const string CurrentUser = "CurrentUser";
            public const string Datasource = "Datasource";
            public const string Domain = "Domain";
            public const string InstitutionID = "InstitutionID";
            public const string LicenseToken = "LicenseToken";
            public const string LicenseType = "LicenseType";
            public const string Password = "Password";
            public const string PasswordExpired = "PasswordExpired";
            public const string result = "result";
            public const string SessionID = "SessionID";
            public const string SystemProperties = "SystemProperties";
            public const string Username = "Username";
        }

        /// <summary>
        /// Keys for stream descriptors, a guid and a length, both lowercase.
        /// </summary>
        internal static class Stream
        {
            public const string guid = "guid";
            public const string length = "length";
        }

        /// <summary>
        /// Keys for user details, security keywords, primary group and password changes. Every
        /// value equals its member name.
        /// </summary>
        internal static class User
        {
            public const string IsLocked = "IsLocked";
            public const string LastLoginTime = "LastLoginTime";
            public const string NewPassword = "NewPassword";
            public const string OldPassword = "OldPassword";
            public const string PrimaryGroupAssigned = "PrimaryGroupAssigned";
            public const string PrimaryGroupID = "PrimaryGroupID";
            public const string PrimaryGroupName = "PrimaryGroupName";
            public const string SecurityKeywords = "SecurityKeywords";
            public const string UserID = "UserID";
        }

        /// <summary>
        /// Keys for user group lookups by user, with a flag for whether cached information is used.
        /// </summary>
        internal static class UserGroup
        {
            public const string UseCachedInformation = "UseCachedInformation";
            public const string UserGroups = "UserGroups";
            public const string UserID = "UserID";
        }
    }
}
