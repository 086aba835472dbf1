/*
 * Defines operation path strings, one nested class per area. A doubled backslash in the source is
 * one backslash in the value, so Class\\CreateObject holds Class\CreateObject. Application, Class,
 * DataSet, KeytypeMap and Notification values start with their own area name. FilterQuery, Object
 * and WorkView values start with Workview, and the full-text value starts with WorkViewFullText. A
 * constant holds the value's casing, which sometimes differs from the member name.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    internal static class ServiceMethods
    {
        internal static class Application
        {
            public const string GetActions = "Application\\GetActions";
            public const string GetClasses = "Application\\GetClasses";
            public const string GetDefaultCatalog = "Application\\GetDefaultCatalog";
            public const string GetFilters = "Application\\GetFilters";
            public const string GetFullTextClasses = "Application\\GetFullTextClasses";
        }

        /// <summary>
        /// Each value is Class\ followed by the member name, and the nine members share their names
        /// with the nine IClassServiceAccess methods.
        /// </summary>
        internal static class Class
        {
            public const string CreateObject = "Class\\CreateObject";
            public const string ExecuteDynamicFilter = "Class\\ExecuteDynamicFilter";
            public const string ExecuteForCount = "Class\\ExecuteForCount";
            public const string GetAttributes = "Class\\GetAttributes";
            public const string GetExtendsClass = "Class\\GetExtendsClass";
            public const string GetFolders = "Class\\GetFolders";
            public const string GetKeytypeMapsForClass = "Class\\GetKeytypeMapsForClass";
            public const string GetNotificationsForClass = "Class\\GetNotificationsForClass";
            public const string GetObject = "Class\\GetObject";
        }

        internal static class Dataset
        {
            /// <summary>
            /// The value spells DataSet with a capital S, while the class is named Dataset.
            /// </summary>
            public const string GetDataSetValues = "DataSet\\GetDataSetValues";
        }

        internal static class FilterQuery
        {
            public const string Execute = "Workview\\FilterQuery\\Execute";
            /// <summary>
            /// The member is ExecuteCount, but the value ends in ExecuteForCount.
            /// </summary>
            public const string ExecuteCount = "Workview\\FilterQuery\\ExecuteForCount";
            public const string GetConstraintsForFilter = "Workview\\FilterQuery\\GetConstraintsForFilter";
            public const string GetSortsForFilter = "Workview\\FilterQuery\\GetSortsForFilter";
            public const string GetViewAttributesForFilter = "Workview\\FilterQuery\\GetViewAttributesForFilter";
        }

        internal static class FullTextQuery
        {
            /// <summary>
            /// The value starts with WorkViewFullText, with a capital V, unlike the Workview prefix
            /// used by other areas.
            /// </summary>
            public const string ExecuteSearch = "WorkViewFullText\\ExecuteSearch";
        }

        internal static class KeyTypeMap
        {
            /// <summary>
            /// The value is KeytypeMap\GetKeytypes, with a lowercase t in both segments.
            /// </summary>
            public const string GetKeyTypes = "KeytypeMap\\GetKeytypes";
        }

        internal static class Notification
        {
            public const string Send = "Notification\\Send";
        }
        #region Object

        /// <summary>
        /// Activate, Copy and Delete hold the short forms. The matching IObjectServiceAccess
        /// methods are named ActivateObject, CopyObject and DeleteObject.
        /// </summary>
        internal static class Object
        {
            public const string Activate = "Workview\\Object\\Activate";
            public const string AttachDocument = "Workview\\Object\\AttachDocument";
            public const string Copy = "Workview\\Object\\Copy";
            public const string Delete = "Workview\\Object\\Delete";
            public const string DetachDocument = "Workview\\Object\\DetachDocument";
            public const string ExecuteAction = "Workview\\Object\\ExecuteAction";
            public const string GetDependentObjects = "Workview\\Object\\GetDependentObjects";
            public const string GetDocuments = "Workview\\Object\\GetDocuments";
            public const string GetHistory = "Workview\\Object\\GetHistory";
            public const string GetRelatedObject = "Workview\\Object\\GetRelatedObject";
            public const string SaveAttributeValues = "Workview\\Object\\SaveAttributeValues";
            public const string TransformObject = "Workview\\Object\\TransformObject";
        }
        #endregion

        /// <summary>
        /// Every value starts with Workview, with a lowercase v, the same prefix the FilterQuery
        /// and Object areas use.
        /// </summary>
        internal static class WorkView
        {
            #region Workview
            public const string GetApplications = "Workview\\GetApplications";
            public const string GetAttributes = "Workview\\GetAttributes";
            public const string GetCatalogs = "Workview\\GetCatalogs";
            public const string GetDataSets = "Workview\\GetDataSets";
            public const string GetFilters = "Workview\\GetFilters";
            public const string GetGlobalClasses = "Workview\\GetGlobalClasses";
            public const string GetKeytypeMaps = "Workview\\GetKeytypeMaps";
            public const string GetNotifications = "Workview\\GetNotifications";
            public const string GetObject = "Workview\\GetObject";
            public const string GetUserDefinedFilters = "Workview\\GetUserDefinedFilters";
            public const string GetKeytypeMapsByIdsOrNames = "Workview\\GetKeytypeMapsByIdsOrNames";
            public const string GetDataSetsByIdsOrNames = "Workview\\GetDataSetsByIdsOrNames";
            public const string GetFiltersByIdsOrNames = "Workview\\GetFiltersByIdsOrNames";
            /// <summary>
            /// The member spells IDs, but the value uses Ids.
            /// </summary>
            public const string GetUserDefinedFiltersByIDsOrNames = "Workview\\GetUserDefinedFiltersByIdsOrNames";
            public const string GetNotificationsByIdsOrNames = "Workview\\GetNotificationsByIdsOrNames";
            public const string GetApplicationsByIdsOrNames = "Workview\\GetApplicationsByIdsOrNames";
            public const string GetFullTextCatalogsByIdsOrNames = "Workview\\GetFullTextCatalogsByIdsOrNames";
            /// <summary>
            /// The member and the interface method spell IDs, but the value uses Ids.
            /// </summary>
            public const string GetAttributesByIDsOrNames = "Workview\\GetAttributesByIdsOrNames";
            /// <summary>
            /// The interface method is spelled GetClassesByIDsorNames, while this member and its
            /// value use Ids and Or.
            /// </summary>
            public const string GetClassesByIdsOrNames = "Workview\\GetClassesByIdsOrNames";
            #endregion Workview
        }
    }
}
