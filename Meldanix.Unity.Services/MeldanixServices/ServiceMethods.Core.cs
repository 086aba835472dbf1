/*
 * Strings for the Core group, each "Core\" plus a method name. Most getters come in pairs, an
 * unfiltered form and a ByIdsOrNames form, and the two are distinct strings. Every value repeats
 * its field name except GetDocumentTypesByIDsAndNames, so a text search for a value finds its
 * field in all cases but that one.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Core
        {
            public const string DeleteDocument = "Core\\DeleteDocument";
            /// <summary>
            /// GetCurrencyFormatsByIdsOrNames and GetCurrencyFormats are separate strings; choosing
            /// the plain or filtered member selects a different value, and the same holds for every
            /// ByIdsOrNames pair below.
            /// </summary>
            public const string GetCurrencyFormatsByIdsOrNames = "Core\\GetCurrencyFormatsByIdsOrNames";
            public const string GetCurrencyFormats = "Core\\GetCurrencyFormats";
            public const string GetCustomQueries = "Core\\GetCustomQueries";
            public const string GetCustomQueriesByIdsOrNames = "Core\\GetCustomQueriesByIdsOrNames";
            public const string GetCustomQueryData = "Core\\GetCustomQueryData";
            public const string GetDocumentTypeGroupsByIdsOrNames = "Core\\GetDocumentTypeGroupsByIdsOrNames";
            public const string GetDocumentTypeGroups = "Core\\GetDocumentTypeGroups";
            public const string GetDocumentTypes = "Core\\GetDocumentTypes";
            /// <summary>
            /// Field name and value differ: this resolves to "Core\GetDocumentTypeList", unlike its
            /// neighbour GetDocumentTypes, which keeps the name-equals-value rule. Renaming the
            /// field leaves the value untouched, and searching values for "ByIDsAndNames" finds
            /// nothing. The capitalisation is "IDs" here versus "Ids" in the other filtered
            /// members.
            /// </summary>
            public const string GetDocumentTypesByIDsAndNames = "Core\\GetDocumentTypeList";
            public const string GetEFormTemplates = "Core\\GetEFormTemplates";
            public const string GetExistingLock = "Core\\GetExistingLock";
            public const string GetFileTypesByIdsOrNames = "Core\\GetFileTypesByIdsOrNames";
            public const string GetFileTypes = "Core\\GetFileTypes";
            public const string GetKeysetsByIdsOrNames = "Core\\GetKeysetsByIdsOrNames";
            public const string GetKeysets = "Core\\GetKeysets";
            public const string GetKeywordDataSet = "Core\\GetKeywordDataSet";
            public const string GetKeywordDropDownValues = "Core\\GetKeywordDropDownValues";
            public const string GetKeywordRecordTypesByIdsOrNames = "Core\\GetKeywordRecordTypesByIdsOrNames";
            public const string GetKeywordRecordTypes = "Core\\GetKeywordRecordTypes";
            public const string GetKeywordTypesByIdsOrNames = "Core\\GetKeywordTypesByIdsOrNames";
            public const string GetKeywordTypeDefaultValueForDocumentType = "Core\\GetKeywordTypeDefaultValueForDocumentType";
            public const string GetKeywordTypes = "Core\\GetKeywordTypes";
            public const string GetNoteTypesByIdsOrNames = "Core\\GetNoteTypesByIdsOrNames";
            public const string GetNoteTypes = "Core\\GetNoteTypes";
            public const string GetRolesByIdsOrNames = "Core\\GetRolesByIdsOrNames";
            public const string GetRoles = "Core\\GetRoles";
            /// <summary>
            /// Administration also defines GetUser, GetUserGroups and GetUsers, but with the
            /// "AdministrationService\" prefix, so Core.GetUser and Administration.GetUser are
            /// different strings.
            /// </summary>
            public const string GetUser = "Core\\GetUser";
            public const string GetUserGroupsByIdsOrNames = "Core\\GetUserGroupsByIdsOrNames";
            public const string GetUserGroups = "Core\\GetUserGroups";
            public const string GetUsers = "Core\\GetUsers";
            /// <summary>
            /// LockDocument, GetExistingLock and UnlockDocument are three independent strings;
            /// nothing in these constants links or orders them.
            /// </summary>
            public const string LockDocument = "Core\\LockDocument";
            public const string PrepareStreams = "Core\\PrepareStreams";
            public const string PurgeDocument = "Core\\PurgeDocument";
            public const string Reindex = "Core\\Reindex";
            public const string ReindexRendition = "Core\\ReindexRendition";
            public const string StoreDocument = "Core\\StoreDocument";
            public const string StoreEFormRevision = "Core\\StoreEFormRevision";
            public const string StoreRedaction = "Core\\StoreRedaction";
            public const string StoreRendition = "Core\\StoreRendition";
            public const string StoreRevision = "Core\\StoreRevision";
            public const string UnlockDocument = "Core\\UnlockDocument";
            public const string ValidateKeywordValue = "Core\\ValidateKeywordValue";
        }
    }
}
