/*
 * Defines property key strings, grouped into nested static classes so that a key such as ID or
 * Name is written with its owning class in front. Most values match their member names letter for
 * letter; the exceptions are noted at the members concerned. Because every member is const, its
 * text is inlined wherever it is used, so any change needs that code rebuilt.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters
{
    /// <summary>
    /// Each nested class stands alone. Several define ID and Name with identical text, and changing
    /// one leaves the others as they are.
    /// </summary>
    internal static class ElementProperties
    {
        internal static class Action
        {
            public const string ActionType = "ActionType";
            public const string ID = "ID";
            public const string Name = "Name";
        }

        internal static class Application
        {
            public const string ID = "ID";
            public const string Name = "Name";
        }

        internal static class Attribute
        {
            public const string AttributeType = "AttributeType";
            public const string ClassID = "ClassID";
            public const string DataLength = "DataLength";
            public const string ID = "ID";
            public const string Name = "Name";
            public const string RelatedClassID = "RelatedClassID";
        }

        /// <summary>
        /// Holds one key per value type, from BooleanValue to StringValue, besides AttributeID,
        /// ClassID and Name. FilterConstraint repeats the same ten typed keys with the same text.
        /// </summary>
        internal static class AttributeValue
        {
            public const string AttributeID = "AttributeID";
            public const string BooleanValue = "BooleanValue";
            public const string ClassID = "ClassID";
            public const string CurrencyValue = "CurrencyValue";
            public const string DateTimeValue = "DateTimeValue";
            public const string DateValue = "DateValue";
            public const string DecimalValue = "DecimalValue";
            public const string DocumentValue = "DocumentValue";
            public const string FloatingPointValue = "FloatingPointValue";
            public const string IntegerValue = "IntegerValue";
            public const string Name = "Name";
            public const string RelationshipValue = "RelationshipValue";
            public const string StringValue = "StringValue";
        }
        internal static class Class
        {
            public const string ID = "ID";
            public const string Name = "Name";
        }

        /// <summary>
        /// BaseObjectClassId and BaseObjectId end in a lowercase d, unlike ClassID and ID in the
        /// same class.
        /// </summary>
        internal static class ClientFilterQuery
        {
            public const string BaseObjectClassId = "BaseObjectClassId";
            public const string BaseObjectId = "BaseObjectId";
            public const string ClassID = "ClassID";
            public const string ID = "ID";
            public const string Name = "Name";
        }

        /// <summary>
        /// Spellings are mixed here. ColumnName, ColumnValue, DisplayName, Row and Type hold
        /// lowerCamelCase or lowercase text; the remaining members match their names.
        /// </summary>
        internal static class ClientFilterQueryResultItemList
        {
            public const string AddedColumns = "AddedColumns";
            public const string Alias = "Alias";
            public const string ClassID = "ClassID";
            public const string ClassName = "ClassName";
            public const string ColumnName = "columnName";
            public const string ColumnValue = "columnValue";
            public const string DisplayColumns = "DisplayColumns";
            public const string DisplayName = "displayName";
            public const string FilterResults = "FilterResults";
            /// <summary>
            /// Same text as ElementListNames.ModifiedCells.
            /// </summary>
            public const string ModifiedCells = "ModifiedCells";
            public const string NamedDottedAddress = "NamedDottedAddress";
            /// <summary>
            /// The value is _objectID, with a leading underscore and a lowercase o, not the member
            /// name.
            /// </summary>
            public const string ObjectID = "_objectID";
            public const string Row = "row";
            public const string Type = "type";
        }
        /// <summary>
        /// DefaultValues has the same text as ServiceParameters.Class.DefaultValues.
        /// </summary>
        internal static class CreateObject
        {
            public const string DefaultValues = "DefaultValues";
        }
        internal static class Dataset
        {
            public const string ID = "ID";
            public const string Name = "Name";
        }

        /// <summary>
        /// Both the member and its value are all lowercase.
        /// </summary>
        internal static class DatasetValue
        {
            public const string datavalue = "datavalue";
        }

        /// <summary>
        /// All three keys are lowercase, unlike the ID and Name keys of most other classes here.
        /// </summary>
        internal static class DependentObject
        {
            public const string classid = "classid";
            public const string classname = "classname";
            public const string id = "id";
        }

        internal static class Document
        {
            public const string CreatedBy = "CreatedBy";
            public const string DateStored = "DateStored";
            public const string DocumentDate = "DocumentDate";
            public const string DocumentType = "DocumentType";
            public const string ID = "ID";
            public const string LatestRevisionID = "LatestRevisionID";
            public const string Name = "Name";
            public const string Status = "Status";
        }

        internal static class DocumentFolder
        {
            public const string ID = "ID";
            public const string KeyMapID = "KeyMapID";
            public const string Name = "Name";
        }
        internal static class ExternalObject
        {
            /// <summary>
            /// The member is AttributeValues but its value is Values, so it differs from
            /// Object.AttributeValues.
            /// </summary>
            public const string AttributeValues = "Values";
            public const string ID = "ID";
        }
        internal static class Filter
        {
            public const string ClassID = "ClassID";
            public const string ID = "ID";
            public const string Name = "Name";
        }

        /// <summary>
        /// Besides the typed value keys shared with AttributeValue, it has a plain Value key and
        /// both a named and a numeric dotted address key.
        /// </summary>
        internal static class FilterConstraint
        {
            public const string BooleanValue = "BooleanValue";
            public const string Connector = "Connector";
            public const string CurrencyValue = "CurrencyValue";
            public const string DateTimeValue = "DateTimeValue";
            public const string DateValue = "DateValue";
            public const string DecimalValue = "DecimalValue";
            public const string DocumentValue = "DocumentValue";
            /// <summary>
            /// FilterId ends in a lowercase d, whereas Filter.ID is all capitals.
            /// </summary>
            public const string FilterId = "FilterId";
            public const string FloatingPointValue = "FloatingPointValue";
            public const string Grouping = "Grouping";
            public const string IntegerValue = "IntegerValue";
            public const string NamedDottedAddress = "NamedDottedAddress";
            public const string NumericDottedAddress = "NumericDottedAddress";
            public const string Operator = "Operator";
            public const string RelationshipValue = "RelationshipValue";
            public const string StringValue = "StringValue";
            public const string Value = "Value";
        }
        /// <summary>
        /// NamedDottedAddress here has the same text as in FilterConstraint, FilterViewAttribute
        /// and ClientFilterQueryResultItemList.
        /// </summary>
        internal static class FilterSort
        {
            public const string NamedDottedAddress = "NamedDottedAddress";
            public const string SortType = "SortType";
        }

        internal static class FilterViewAttribute
        {
            public const string Heading = "Heading";
            public const string NamedDottedAddress = "NamedDottedAddress";
        }

        internal static class FullTextCatalog
        {
            public const string ID = "ID";
            public const string Name = "Name";
        }

        internal static class FullTextQueryResultObject
        {
            public const string ClassID = "ClassID";
            public const string ClassName = "ClassName";
            public const string ID = "ID";
            public const string Name = "Name";
        }

        internal static class FullTextSearchParameters
        {
            public const string ClassesToSearch = "ClassesToSearch";
            public const string CreatedDateFrom = "CreatedDateFrom";
            public const string CreatedDateTo = "CreatedDateTo";
            public const string IncludeDates = "IncludeDates";
            public const string RevisedDateFrom = "RevisedDateFrom";
            public const string RevisedDateTo = "RevisedDateTo";
            public const string SearchMode = "SearchMode";
            public const string UseStemming = "UseStemming";
            public const string UseSynonyms = "UseSynonyms";
        }

        /// <summary>
        /// Operator and Value have the same text as the FilterConstraint keys of those names.
        /// </summary>
        internal static class Keytype
        {
            public const string DataAddress = "DataAddress";
            public const string ID = "ID";
            public const string KeyWordNum = "KeyWordNum";
            public const string Operator = "Operator";
            public const string Value = "Value";
        }

        internal static class KeytypeMap
        {
            public const string ClassID = "ClassID";
            public const string ID = "ID";
            public const string Name = "Name";
        }
        internal static class Notification
        {
            public const string ID = "ID";
            public const string Name = "Name";
            public const string NotificationTestType = "NotificationTestType";
            public const string NotificationType = "NotificationType";
        }
        internal static class Object
        {
            public const string ActiveStatus = "ActiveStatus";
            public const string BaseClassID = "BaseClassID";
            public const string ClassID = "ClassID";
            public const string CreatedBy = "CreatedBy";
            public const string CreatedDate = "CreatedDate";
            public const string ID = "ID";
            public const string Name = "Name";
            public const string RevisionBy = "RevisionBy";
            public const string RevisionDate = "RevisionDate";
            /// <summary>
            /// Unlike ExternalObject.AttributeValues, this member holds its own name as text.
            /// </summary>
            public const string AttributeValues = "AttributeValues";
        }

        internal static class ObjectHistoryItem
        {
            public const string AttributeName = "AttributeName";
            public const string EndValue = "EndValue";
            public const string StartValue = "StartValue";
            public const string TransactionDate = "TransactionDate";
            public const string TransactionID = "TransactionID";
            public const string User = "User";
        }

        /// <summary>
        /// ModifiedAttributeValues also appears with the same text in ServiceParameters.Object.
        /// StoredAttributeValues is not among the ServiceParameters constants.
        /// </summary>
        internal static class SaveObject
        {
            public const string ModifiedAttributeValues = "ModifiedAttributeValues";
            public const string StoredAttributeValues = "StoredAttributeValues";
        }

        internal static class ScriptResult
        {
            public const string CancelEvent = "CancelEvent";
            public const string ReturnMessage = "ReturnMessage";
        }

        internal static class UIAction
        {
            /// <summary>
            /// Same text as ElementListNames.UIActions.
            /// </summary>
            public const string UIActions = "UIActions";
            public const string UIActionType = "UIActionType";
        }

        /// <summary>
        /// Has the same two keys, with the same text, as UIActionOpenObject, yet is kept as a
        /// separate class.
        /// </summary>
        internal static class UIActionCloseObject
        {
            public const string ClassID = "ClassID";
            public const string ObjectID = "ObjectID";
        }

        internal static class UIActionDisplayDocument
        {
            public const string DocumentID = "DocumentID";
        }

        internal static class UIActionMessageBox
        {
            public const string Message = "Message";
        }

        internal static class UIActionOpenObject
        {
            public const string ClassID = "ClassID";
            public const string ObjectID = "ObjectID";
        }

        internal static class View
        {
            public const string Actions = "Actions";
            public const string ID = "ID";
            public const string Name = "Name";
            /// <summary>
            /// Actions and RemovedActions are two distinct keys.
            /// </summary>
            public const string RemovedActions = "RemovedActions";
        }

        internal static class ViewAction
        {
            public const string ID = "ID";
            public const string Name = "Name";
        }
    }
}
