using Meldanix.UserDefinedCustomQuery.Models.Wrappers;
using System.Collections.Generic;

using Meldanix.UserDefinedCustomQuery.Models.Enumerations;

namespace Meldanix.UserDefinedCustomQuery.Models
{
    /// <summary>
    /// This interface describes the properties of a Document Type
    /// </summary>
    public interface IDocumentType
    {
        long DocumentTypeID { get; set; }
        string Name { get; set; }
        bool IsSelected { get; set; }
        long DocumentTypeGroupID { get; set; }
    }

    /// <summary>
    /// This interface describes the properties of a Document Type Group
    /// </summary>
    public interface IDocumentTypeGroup
    {
        long DocumentTypeGroupID { get; set; }
        string Name { get; set; }
        bool IsSelected { get; set; }
        IList<IDocumentType> DocumentTypes { get; set; }
    }

    /// <summary>
    /// This interface describes the properties of a Keyword Record Type
    /// </summary>
    public interface IKeywordRecordType
    {
        long ID { get; set; }
        string Name { get; set; }
        IEnumerable<IKeywordType> KeywordTypes { get; set; }
    }

    /// <summary>
    /// This interface describes the properties of a Keyword Type
    /// </summary>
    public interface IKeywordType
    {
        long ID { get; set; }
        string Name { get; set; }
    }

    /// <summary>
    /// This interface describes the query properties of a Document Date
    /// </summary>
    public interface IDocumentDate
    {
        DateType DateType { get; set; }
        long? Span { get; set; }
        System.DayOfWeek? DayOfWeek { get; set; }
    }

    /// <summary>
    /// This interface describes a document range filter
    /// </summary>
    public interface IDocumentRange
    {
        long ID { get; set; }
        long QueryID { get; set; }
        long StartDocumentID { get; set; }
        long EndDocumentID { get; set; }
    }

    /// <summary>
    /// This interface describes the query parameters that are used to run a query
    /// </summary>
    public interface IQueryParameters
    {
        string Name { get; set; }
        IDocumentDate DocumentDate { get; set; }
        /// <summary>
        /// Read-only, so implementations fix the type; QueryParameters always returns UserDefined.
        /// </summary>
        CustomQueryType QueryType { get; }
        long RawFlags { get; set; }

        IEnumerable<IDocumentTypeGroup> DocumentTypeGroups { get; set; }
        IEnumerable<IDocumentType> DocumentTypes { get; set; }
        IEnumerable<IKeyword> Keywords { get; set; }
        IEnumerable<IKeywordRecord> KeywordRecords { get; set; }
        IEnumerable<IDisplayItem> DisplayItems { get; set; }
        IEnumerable<ISort> Sorts { get; set; }
    }

    /// <summary>
    /// This interface describes an API\CTS "Query" object
    /// </summary>
    public interface IQuery
    {
        long ID { get; set; }
        string Name { get; set; }
        string DisplayName { get; set; }
        IQueryParameters Parameters { get; set; }
        CustomQueryType Type { get; set; }
        long RawFlags { get; set; }

        /// <summary>
        /// The wrapper object to a "Configuration" query that was created in the Configuration Toolkit application
        /// This property is null unless the query was created from a data modeled configuration
        /// The configuration is re-exposed in this query model as the query model items are much simpler to
        /// understand, deep copy, use etc. as compared to the data modeled items.
        /// </summary>
        ICustomQueryWrapper CustomQuery { get; }
    }

    /// <summary>
    /// This interface describes an API\CTS "SearchConfiguration.Keyword" object
    /// </summary>
    public interface IKeyword
    {
        long ID { get; set; }
        long KeywordTypeID { get; set; }
        long QueryID { get; set; }
        long Sequence { get; set; }
        KeywordRelation Relation { get; set; }
        /// <summary>
        /// Links the keyword to its IKeywordRecord by that record's ID.
        /// </summary>
        long KeywordRecordID { get; set; }
        KeywordOperator Operator { get; set; }
        string Value { get; set; }
        long CurrencyFormatID { get; set; }
    }

    /// <summary>
    /// This interface describes an API\CTS "SearchConfiguration.KeywordRecord" object
    /// </summary>
    public interface IKeywordRecord
    {
        long ID { get; set; }
        long KeywordRecordTypeID { get; set; }
        long QueryID { get; set; }
        long Sequence { get; set; }
        KeywordRelation Relation { get; set; }
        IList<IKeyword> Keywords { get; set; }
    }

    /// <summary>
    /// This interface describes an API\CTS "SearchConfiguration.DisplayItem" object
    /// </summary>
    public interface IDisplayItem
    {
        long ID { get; set; }
        bool IsSelected { get; set; }
        string Name { get; set; }
        DisplayItemTokenType ItemTypeID { get; set; }
        long ItemID { get; set; }
        int Sequence { get; set; }
    }

    /// <summary>
    /// This interface describes an API\CTS "SearchConfiguration.Sort" object
    /// </summary>
    public interface ISort
    {
        long ID { get; set; }
        bool IsSelected { get; set; }
        string Name { get; set; }
        DisplayItemTokenType ItemTypeID { get; set; }
        long ItemID { get; set; }
        SortOrder Order { get; set; }
        int Sequence { get; set; }
    }

    /// <summary>
    /// This interface is used to configure a Custom Query with keywords and keyword records
    /// </summary>
    public interface IQueryKeywordRecordConfiguration
    {
        IList<IKeyword> Keywords { get; set; }
        IList<IKeywordRecord> KeywordRecords { get; set; }
    }
}
