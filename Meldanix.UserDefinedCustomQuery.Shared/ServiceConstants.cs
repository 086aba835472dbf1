using System.Collections.Generic;

namespace Meldanix.UserDefinedCustomQuery.Shared
{
    /// <summary>
    /// Constants for the UD Custom Queries web service
    /// </summary>
    public class ServiceConstants
    {
        /// <summary>
        /// The name of the service provider for the UD Custom Queries web service
        /// </summary>
        public const string ServiceProviderName = "UserDefinedCustomQuery";

        /// <summary>
        /// The list of wildcards that are not supported by SQL and therefore not supported in our preparation of the dataset.
        /// </summary>
        public static IReadOnlyCollection<string> UnsupportedWildcardsForSearches = new List<string>(){ "*", "?" };

        /// <summary>
        /// Contains various service attribute names
        /// </summary>
        public static class AttributeNames
        {
            /// <summary>
            /// The "queries" attribute name for the XML response
            /// </summary>
            public const string Queries = "queries";

            /// <summary>
            /// The "q" attribute name for the XML response
            /// </summary>
            public const string Query = "q";

            /// <summary>
            /// The "qid" attribute name for the XML response
            /// </summary>
            public const string QueryID = "qid";

            /// <summary>
            /// The "qname" attribute name for the XML response
            /// </summary>
            public const string QueryName = "qname";

            /// <summary>
            /// The "qdisplayname" attribute name for the XML response
            /// </summary>
            public const string QueryDisplayName = "qdisplayname";

            /// <summary>
            /// The "qp" attribute name for the XML response
            /// </summary>
            public const string QueryParameters = "qp";

            /// <summary>
            /// The "qdocumentdate" attribute name for the XML response
            /// </summary>
            public const string QueryDocumentDate = "qdocumentdate";

            /// <summary>
            /// The "qflags" attribute name for the XML response
            /// </summary>
            public const string QueryFlags = "qflags";

            /// <summary>
            /// The "qdropdown" attribute name for the XML response
            /// </summary>
            public const string QueryDropDown = "qdropdown";

            /// <summary>
            /// The "qdate" attribute name for the XML response
            /// </summary>
            public const string QueryDate = "qdate";

            /// <summary>
            /// The "qdatetype" attribute name for the XML response
            /// </summary>
            public const string QueryDateType = "qdatetype";

            /// <summary>
            /// The "qdatespan" attribute name for the XML response
            /// </summary>
            public const string QueryDateSpan = "qdatespan";

            /// <summary>
            /// The "qdatedayofweek" attribute name for the XML response
            /// </summary>
            public const string QueryDateDayOfWeek = "qdatedayofweek";

            /// <summary>
            /// The "qdtgs" attribute name for the XML response
            /// </summary>
            public const string QueryDocumentTypeGroups = "qdtgs";

            /// <summary>
            /// The "qdts" attribute name for the XML response
            /// </summary>
            public const string QueryDocumentTypes = "qdts";

            /// <summary>
            /// The "qrecords" attribute name for the XML response
            /// </summary>
            public const string QueryKeywordRecords = "qrecords";

            /// <summary>
            /// The "qkeywords" attribute name for the XML response
            /// </summary>
            public const string QueryKeywords = "qkeywords";

            /// <summary>
            /// The "qdisplayitems" attribute name for the XML response
            /// </summary>
            public const string QueryDisplayItems = "qdisplayitems";

            /// <summary>
            /// The "qsorts" attribute name for the XML response
            /// </summary>
            public const string QuerySorts = "qsorts";

            /// <summary>
            /// The "qdtg" attribute name for the XML response
            /// </summary>
            public const string QueryDocumentTypeGroup = "qdtg";

            /// <summary>
            /// The "qdt" attribute name for the XML response
            /// </summary>
            public const string QueryDocumentType = "qdt";

            /// <summary>
            /// The "qrecordtypes" attribute name for the XML response
            /// </summary>
            public const string QueryKeywordRecordTypes = "qrecordtypes";

            /// <summary>
            /// The "qrecordtype" attribute name for the XML response
            /// </summary>
            public const string QueryKeywordRecordType = "qrecordtype";

            /// <summary>
            /// The "qkeywordtypes" attribute name for the XML response
            /// </summary>
            public const string QueryKeywordTypes = "qkeywordtypes";

            /// <summary>
            /// The "qkeywordtype" attribute name for the XML response
            /// </summary>
            public const string QueryKeywordType = "qkeywordtype";

            /// <summary>
            /// The "qrecord" attribute name for the XML response
            /// </summary>
            public const string QueryKeywordRecord = "qrecord";

            /// <summary>
            /// The "qkeyword" attribute name for the XML response
            /// </summary>
            public const string QueryKeyword = "qkeyword";

            /// <summary>
            /// The "qsort" attribute name for the XML response
            /// </summary>
            public const string QuerySort = "qsort";

            /// <summary>
            /// The "dtgid" attribute name for the XML response
            /// </summary>
            public const string DocumentTypeGroupID = "dtgid";

            /// <summary>
            /// The "dtid" attribute name for the XML response
            /// </summary>
            public const string DocumentTypeID = "dtid";

            /// <summary>
            /// The "krtid" attribute name for the XML response
            /// </summary>
            public const string KeywordRecordTypeID = "krtid";

            /// <summary>
            /// The "ktid" attribute name for the XML response
            /// </summary>
            public const string KeywordTypeID = "ktid";

            /// <summary>
            /// The "krid" attribute name for the XML response
            /// </summary>
            public const string KeywordRecordID = "krid";

            /// <summary>
            /// The "krrelation" attribute name for the XML response
            /// </summary>
            public const string KeywordRecordRelation = "krrelation";

            /// <summary>
            /// The "krsequence" attribute name for the XML response
            /// </summary>
            public const string KeywordRecordSequence = "krsequence";

            /// <summary>
            /// The "krkeywords" attribute name for the XML response
            /// </summary>
            public const string KeywordRecordKeywords = "krkeywords";

            /// <summary>
            /// The "kid" attribute name for the XML response
            /// </summary>
            public const string KeywordID = "kid";

            /// <summary>
            /// The "krelation" attribute name for the XML response
            /// </summary>
            public const string KeywordRelation = "krelation";

            /// <summary>
            /// The "koperator" attribute name for the XML response
            /// </summary>
            public const string KeywordOperator = "koperator";

            /// <summary>
            /// The "ksequence" attribute name for the XML response
            /// </summary>
            public const string KeywordSequence = "ksequence";

            /// <summary>
            /// The "kvalue" attribute name for the XML response
            /// </summary>
            public const string KeywordValue = "kvalue";

            /// <summary>
            /// The "kcfid" attribute name for the XML response
            /// </summary>
            public const string KeywordCurrencyFormatID = "kcfid";

            /// <summary>
            /// The "ditem" attribute name for the XML response
            /// </summary>
            public const string DisplayItem = "ditem";

            /// <summary>
            /// The "ditemid" attribute name for the XML response
            /// </summary>
            public const string DisplayItemID = "ditemid";

            /// <summary>
            /// The "ditemtypeid" attribute name for the XML response
            /// </summary>
            public const string DisplayItemTypeID = "ditemtypeid";

            /// <summary>
            /// The "ditemitemid" attribute name for the XML response
            /// </summary>
            public const string DisplayItemItemID = "ditemitemid";

            /// <summary>
            /// The "ditemsequence" attribute name for the XML response
            /// </summary>
            public const string DisplayItemSequence = "ditemsequence";

            /// <summary>
            /// The "sortid" attribute name for the XML response
            /// </summary>
            public const string SortID = "sortid";

            /// <summary>
            /// The "sorttypeid" attribute name for the XML response
            /// </summary>
            public const string SortItemTypeID = "sorttypeid";

            /// <summary>
            /// The "sortitemid" attribute name for the XML response
            /// </summary>
            public const string SortItemID = "sortitemid";

            /// <summary>
            /// The "sortorder" attribute name for the XML response
            /// </summary>
            public const string SortOrder = "sortorder";

            /// <summary>
            /// The "sortsequence" attribute name for the XML response
            /// </summary>
            public const string SortSequence = "sortsequence";

            /// <summary>
            /// The "selected" attribute name for the XML response
            /// </summary>
            public const string IsSelected = "selected";

            /// <summary>
            /// The "name" attribute name for the XML response
            /// </summary>
            public const string Name = "name";

            /// <summary>
            /// The "krconfig" attribute name for the XML response
            /// </summary>
            public const string CoreKeywordRecordConfiguration = "krconfig";

            /// <summary>
            /// The "kts" attribute name for the XML response
            /// </summary>
            public const string KeywordTypes = "kts";
            
            /// <summary>
            /// The "krts" attribute name for the XML response
            /// </summary>
            public const string KeywordRecordTypes = "krts";
        }

        /// <summary>
        /// Contains various service method names
        /// </summary>
        public static class MethodNames
        {
            /// <summary>
            /// The "GetQuery" method name
            /// </summary>
            public const string GetQuery = "GetQuery";

            /// <summary>
            /// The "GetQueryDocumentTypeGroups" method name
            /// </summary>
            public const string GetQueryDocumentTypeGroups = "GetQueryDocumentTypeGroups";

            /// <summary>
            /// The "GetKeywordTypes" method name
            /// </summary>
            public const string GetKeywordTypes = "GetKeywordTypes";

            /// <summary>
            /// The "GetQueryKeywords" method name
            /// </summary>
            public const string GetQueryKeywords = "GetQueryKeywords";

            /// <summary>
            /// The "CreateQuery" method name
            /// </summary>
            public const string CreateQuery = "CreateQuery";

            /// <summary>
            /// The "UpdateQuery" method name
            /// </summary>
            public const string UpdateQuery = "UpdateQuery";

            /// <summary>
            /// The "GetQueries" method name
            /// </summary>
            public const string GetQueries = "GetQueries";

            /// <summary>
            /// The "GetQueryDisplayItems" method name
            /// </summary>
            public const string GetQueryDisplayItems = "GetQueryDisplayItems";

            /// <summary>
            /// The "GetSortColumns" method name
            /// </summary>
            public const string GetSortColumns = "GetSortColumns";

            /// <summary>
            /// The "GetCoreKeywordTypes" method name
            /// </summary>
            public const string GetCoreKeywordTypes = "GetCoreKeywordTypes";
        }

        /// <summary>
        /// Contains various service names
        /// </summary>
        public static class ServiceNames
        {
            /// <summary>
            /// The "QueryConfiguration" service name.
            /// </summary>
            public const string QueryConfigurationService = "QueryConfiguration";
        }
    }
}
