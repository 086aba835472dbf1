/*
 * Defines parameter key strings, one nested static class per area, following the areas of
 * ServiceMethods. No value contains a path separator. Most values equal their member names; the
 * lowercase members such as id, name, list, result and item hold lowercase text. As const members,
 * the values are inlined wherever they are used.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    internal static class ServiceParameters
    {
        /// <summary>
        /// id and name are the only lowercase members here. ApplicationID and CatalogID keep a
        /// capital ID.
        /// </summary>
        internal static class Application
        {
            public const string Actions = "Actions";
            public const string ApplicationID = "ApplicationID";
            public const string Catalog = "Catalog";
            public const string CatalogID = "CatalogID";
            public const string Classes = "Classes";
            public const string FilterList = "FilterList";
            public const string id = "id";
            public const string name = "name";
        }

        /// <summary>
        /// ClassID, ObjectID and ViewAttributes have the same text as members of other classes
        /// here, so a given key yields the same string whichever area it is taken from.
        /// </summary>
        internal static class Class
        {
            public const string Attributes = "Attributes";
            public const string AttributeValues = "AttributeValues";
            public const string ClassID = "ClassID";
            public const string Count = "Count";
            public const string DefaultValues = "DefaultValues";
            public const string DocumentFolderList = "DocumentFolderList";
            public const string ExtendsClass = "ExtendsClass";
            /// <summary>
            /// Same text as FilterQuery.FilterQueryConstraintList. FilterQuery also has a separate
            /// Constraints key.
            /// </summary>
            public const string FilterQueryConstraintList = "FilterQueryConstraintList";
            public const string GroupLikeConstraints = "GroupLikeConstraints";
            public const string KeytypeMaps = "KeytypeMaps";
            public const string Notifications = "Notifications";
            public const string Object = "Object";
            public const string ObjectID = "ObjectID";
            public const string SortList = "SortList";
            public const string TruncateTextFields = "TruncateTextFields";
            public const string ViewAttributes = "ViewAttributes";
            /// <summary>
            /// XmlResult appears in both Class and FilterQuery with identical text.
            /// </summary>
            public const string XmlResult = "XmlResult";
        }

        internal static class Dataset
        {
            public const string DataSetID = "DataSetID";
            public const string DataSetValues = "DataSetValues";
        }

        /// <summary>
        /// Constraints and FilterQueryConstraintList are distinct keys with distinct text, and so
        /// are Sorts and SortList.
        /// </summary>
        internal static class FilterQuery
        {
            public const string Constraints = "Constraints";
            public const string Count = "Count";
            public const string FilterID = "FilterID";
            public const string FilterQueryConstraintList = "FilterQueryConstraintList";
            public const string SortList = "SortList";
            public const string Sorts = "Sorts";
            public const string TruncateTextFields = "TruncateTextFields";
            public const string ViewAttributes = "ViewAttributes";
            public const string XmlResult = "XmlResult";
        }

        /// <summary>
        /// Result and Results are two separate keys that differ only by the final s.
        /// </summary>
        internal static class FullTextQuery
        {
            public const string CatalogID = "CatalogID";
            public const string Count = "Count";
            public const string Errors = "Errors";
            public const string Options = "Options";
            public const string Result = "Result";
            public const string Results = "Results";
            public const string SearchString = "SearchString";
        }

        internal static class KeyTypeMap
        {
            public const string KeytypeMapID = "KeytypeMapID";
            public const string Keytypes = "Keytypes";
        }

        internal static class Notification
        {
            public const string NotificationID = "NotificationID";
            public const string ObjectID = "ObjectID";
        }
        #region Object
        /// <summary>
        /// ClassID and ObjectID have the same text as in Class. list and result are the lowercase
        /// members of this class.
        /// </summary>
        internal static class Object
        {
            public const string ActionID = "ActionID";
            public const string ActivateObject = "ActivateObject";
            public const string ApplicationID = "ApplicationID";
            public const string AttributeValues = "AttributeValues";
            public const string ClassID = "ClassID";
            /// <summary>
            /// ClearedAttributeValues, ModifiedAttributeValues and UpdatedAttributeValues are three
            /// distinct keys alongside the plain AttributeValues.
            /// </summary>
            public const string ClearedAttributeValues = "ClearedAttributeValues";
            public const string DocumentID = "DocumentID";
            public const string DocumentList = "DocumentList";
            public const string DottedAddress = "DottedAddress";
            public const string ExportPath = "ExportPath";
            public const string HistoryList = "HistoryList";
            public const string ImportPath = "ImportPath";
            public const string list = "list";
            public const string ModifiedAttributeValues = "ModifiedAttributeValues";
            public const string ObjectID = "ObjectID";
            public const string result = "result";
            public const string SaveChangesToHistory = "SaveChangesToHistory";
            public const string SendNotifications = "SendNotifications";
            public const string TemplatePath = "TemplatePath";
            public const string TransformClassID = "TransformClassID";
            public const string UpdatedAttributeValues = "UpdatedAttributeValues";
        }
        #endregion Object

        /// <summary>
        /// isGlobal keeps its inner capital G. Together with id, name, item and list, it is one of
        /// the lowercase-initial members.
        /// </summary>
        internal static class WorkView
        {
            #region Workview
            public const string AttributeValues = "AttributeValues";
            public const string Object = "Object";
            public const string ObjectID = "ObjectID";
            public const string id = "id";
            public const string name = "name";
            public const string item = "item";
            public const string isGlobal = "isGlobal";
            public const string list = "list";
            public const string Notifications = "Notifications";
            #endregion Workview
        }
    }
}
