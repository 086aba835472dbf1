/*
 * Holds a user-defined query and its parts as data-contract classes: document types and groups,
 * keyword records and keywords, a date filter, display items and sorts. Members marked DataMember
 * are serialized under short names. A Query holds one QueryParameters, and that object holds the
 * other models as interface-typed collections. DisplayItem and Sort add static Copy helpers that
 * build new instances field by field, and IsEqual helpers that compare them field by field.
 * KeywordRecord and QueryKeywordRecordConfiguration create empty lists in their constructors.
 */
using Meldanix.UserDefinedCustomQuery.Models.Wrappers;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Meldanix.UserDefinedCustomQuery.Models.Enumerations;

namespace Meldanix.UserDefinedCustomQuery.Models
{
    /// <summary>
    /// IDocumentType Implementation
    /// </summary>
    [DataContract(Name = "qdt")]
    public class DocumentType : IDocumentType
    {
        /// <summary>
        /// Each DataMember Name is the serialized element name, so changing one means payloads
        /// written with the old name no longer bind to this property.
        /// </summary>
        [DataMember(Name = "dtid")]
        public long DocumentTypeID { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "selected")]
        public bool IsSelected { get; set; }
        /// <summary>
        /// Serialized as "dtgid", the same key DocumentTypeGroup uses for its own ID, which lets a
        /// type be matched to its group.
        /// </summary>
        [DataMember(Name = "dtgid")]
        public long DocumentTypeGroupID { get; set; }
    }

    /// <summary>
    /// IDocumentTypeGroup Implementation
    /// </summary>
    [DataContract(Name = "qdtg")]
    public class DocumentTypeGroup : IDocumentTypeGroup
    {
        [DataMember(Name = "dtgid")]
        public long DocumentTypeGroupID { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        /// <summary>
        /// Typed as the interface, so any IDocumentType implementation can be stored here, not just
        /// DocumentType.
        /// </summary>
        [DataMember(Name = "qdts")]
        public IList<IDocumentType> DocumentTypes { get; set; }
        [DataMember(Name = "selected")]
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// IKeywordRecordType Implementation
    /// </summary>
    [DataContract(Name = "qrecordtype")]
    public class KeywordRecordType : IKeywordRecordType
    {
        /// <summary>
        /// Serialized as "krtid", the same key KeywordRecord uses for KeywordRecordTypeID.
        /// </summary>
        [DataMember(Name = "krtid")]
        public long ID { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "qkeywordtypes")]
        public IEnumerable<IKeywordType> KeywordTypes { get; set; }
    }

    /// <summary>
    /// IKeywordType Implementation
    /// </summary>
    [DataContract(Name = "qkeywordtype")]
    public class KeywordType : IKeywordType
    {
        /// <summary>
        /// Serialized as "ktid", matching Keyword.KeywordTypeID.
        /// </summary>
        [DataMember(Name = "ktid")]
        public long ID { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }
    /// <summary>
    /// IDocumentDate Implementation
    /// </summary>
    [DataContract(Name = "qdate")]
    public class DocumentDate : IDocumentDate
    {
        /// <summary>
        /// DateType selects the date filter; Span and DayOfWeek are nullable so they can stay unset
        /// when the chosen filter needs no count or weekday.
        /// </summary>
        [DataMember(Name = "qdatetype")]
        public DateType DateType { get; set; }
        [DataMember(Name = "qdatespan")]
        public long? Span { get; set; }
        [DataMember(Name = "qdatedayofweek")]
        public System.DayOfWeek? DayOfWeek { get; set; }
    }

    /// <summary>
    /// IDocumentRange Implementation
    /// </summary>
    public class DocumentRange : IDocumentRange
    {
        /// <summary>
        /// Unlike most classes here, DocumentRange carries no DataContract or DataMember
        /// attributes, so its members have no short serialized names.
        /// </summary>
        public long ID { get; set; }
        public long QueryID { get; set; }
        public long StartDocumentID { get; set; }
        public long EndDocumentID { get; set; }
    }

    /// <summary>
    /// IQueryParameters Implementation
    /// </summary>
    [DataContract(Name = "qp")]
    public class QueryParameters : IQueryParameters
    {
        [DataMember(Name = "qname")]
        public string Name { get; set; }
        [DataMember(Name = "qdocumentdate")]
        public IDocumentDate DocumentDate { get; set; }

        /// <summary>
        /// Computed property with no setter and no DataMember: it is not serialized and always
        /// reports UserDefined, even on a deserialized instance.
        /// </summary>
        public CustomQueryType QueryType => CustomQueryType.UserDefined;
        /// <summary>
        /// Has no DataMember, so it is not part of the serialized contract and is 0 after
        /// deserialization.
        /// </summary>
        public long RawFlags { get; set; }

        /// <summary>
        /// None of these collections is initialized, so each stays null until assigned or
        /// deserialized.
        /// </summary>
        [DataMember(Name = "qdtgs")]
        public IEnumerable<IDocumentTypeGroup> DocumentTypeGroups { get; set; }
        [DataMember(Name = "qdts")]
        public IEnumerable<IDocumentType> DocumentTypes { get; set; }
        [DataMember(Name = "qrecords")]
        public IEnumerable<IKeywordRecord> KeywordRecords { get; set; }
        [DataMember(Name = "qkeywords")]
        public IEnumerable<IKeyword> Keywords { get; set; }
        [DataMember(Name = "qdisplayitems")]
        public IEnumerable<IDisplayItem> DisplayItems { get; set; }
        [DataMember(Name = "qsorts")]
        public IEnumerable<ISort> Sorts { get; set; }
    }

    /// <summary>
    /// IQuery Implementation
    /// </summary>
    [DataContract]
    public class Query : IQuery
    {
        /// <summary>
        /// Configuration Query is encapsulated
        /// </summary>
        public ICustomQueryWrapper CustomQuery { get; set; }

        /// <summary>
        /// Only ID, Name, DisplayName, Parameters and DropDown carry DataMember; CustomQuery, Type,
        /// RawFlags, the other flags and the icon IDs are not serialized and come back as defaults.
        /// </summary>
        [DataMember(Name = "qid")]
        public long ID { get; set; }
        [DataMember(Name = "qname")]
        public string Name { get; set; }
        [DataMember(Name = "qdisplayname")]
        public string DisplayName { get; set; }
        [DataMember(Name = "qp")]
        public IQueryParameters Parameters { get; set; }
        public string Instructions { get; set; }
        public long SortOrder { get; set; }
        public bool UseKeywordEdit { get; set; }
        /// <summary>
        /// Settable here, unlike QueryParameters.QueryType, which is fixed to UserDefined.
        /// </summary>
        public CustomQueryType Type { get; set; }
        /// <summary>
        /// RawFlags and the bool properties below are independent auto-properties; setting one does
        /// not update the other.
        /// </summary>
        public long RawFlags { get; set; }
        public bool BinaryOperator { get; set; }
        [DataMember(Name = "qdropdown")]
        public bool DropDown { get; set; }
        public bool UnaryOperator { get; set; }
        public bool UseOrForDuplicates { get; set; }
        public bool AllowTextSearch { get; set; }
        public bool SortByDocumentType { get; set; }
        public bool WorkflowFilterOnly { get; set; }
        public bool MobileReady { get; set; }
        public bool HTML { get; set; }
        public bool FolderFilter { get; set; }
        public bool KeywordDropDown { get; set; }
        public bool SortByFolderType { get; set; }
        public long QueryWarningLevel { get; set; }
        public long IconID { get; set; }
        public long SmallIconID { get; set; }
    }

    /// <summary>
    /// IKeywordRecord Implementation
    /// </summary>
    [DataContract(Name = "qrecords")]
    public class KeywordRecord : IKeywordRecord
    {
        /// <summary>
        /// The contract name "qrecords" is also the member name QueryParameters uses for its
        /// KeywordRecords collection.
        /// </summary>
        [DataMember(Name = "krid")]
        public long ID { get; set; }
        [DataMember(Name = "qid")]
        public long QueryID { get; set; }
        [DataMember(Name = "krtid")]
        public long KeywordRecordTypeID { get; set; }
        [DataMember(Name = "krsequence")]
        public long Sequence { get; set; }
        /// <summary>
        /// KeywordRelation offers And, Or and To for joining this record to others.
        /// </summary>
        [DataMember(Name = "krrelation")]
        public KeywordRelation Relation { get; set; }
        [DataMember(Name = "krkeywords")]
        public IList<IKeyword> Keywords { get; set; }

        /// <summary>
        /// A record built with new starts with an empty Keywords list so callers can Add without a
        /// null check. DataContractSerializer does not run constructors, so a deserialized record
        /// lacking "krkeywords" has null here.
        /// </summary>
        public KeywordRecord()
        {
            Keywords = new List<IKeyword>();
        }
    }

    /// <summary>
    /// IKeyword Implementation
    /// </summary>
    [DataContract(Name = "qkeyword")]
    public class Keyword: IKeyword
    {
        [DataMember(Name = "kid")]
        public long ID { get; set; }
        [DataMember(Name = "qid")]
        public long QueryID { get; set; }
        [DataMember(Name = "ktid")]
        public long KeywordTypeID { get; set; }
        [DataMember(Name = "ksequence")]
        public long Sequence { get; set; }
        [DataMember(Name = "krelation")]
        public KeywordRelation Relation { get; set; }
        /// <summary>
        /// Serialized as "krid", the key KeywordRecord uses for its ID, linking this keyword to its
        /// record.
        /// </summary>
        [DataMember(Name = "krid")]
        public long KeywordRecordID { get; set; }
        [DataMember(Name = "koperator")]
        public KeywordOperator Operator { get; set; }
        /// <summary>
        /// The initializer makes a newly constructed Keyword return "" instead of null. Field
        /// initializers are skipped when DataContractSerializer deserializes, so a payload without
        /// "kvalue" leaves null.
        /// </summary>
        private string _value = string.Empty;
        [DataMember(Name = "kvalue")]
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Stores whatever is passed, including null, without trimming or checks.
                _value = value;
            }
        }
        [DataMember(Name = "kcfid")]
        public long CurrencyFormatID { get; set; }
    }

    /// <summary>
    /// IDisplayItem Implementation
    /// </summary>
    [DataContract(Name = "ditem")]
    public class DisplayItem: IDisplayItem
    {
        [DataMember(Name = "ditemid")]
        public long ID { get; set; }
        [DataMember(Name = "selected")]
        public bool IsSelected { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "ditemtypeid")]
        public DisplayItemTokenType ItemTypeID { get; set; }
        [DataMember(Name = "ditemitemid")]
        public long ItemID { get; set; }
        [DataMember(Name = "ditemsequence")]
        public int Sequence { get; set; }

        /// <summary>
        /// Method to copy IDisplayItems to DisplayItems
        /// </summary>
        /// <param name="toClone"></param>
        /// <returns></returns>
        public static DisplayItem Copy(IDisplayItem toClone)
        {
            // Produces a new DisplayItem with all six interface properties copied. Passing null
            // throws NullReferenceException on the first property read.
            return new DisplayItem()
            {
                ID = toClone.ID,
                IsSelected = toClone.IsSelected,
                Name = toClone.Name,
                ItemID = toClone.ItemID,
                ItemTypeID = toClone.ItemTypeID,
                Sequence = toClone.Sequence
            };
        }

        /// <summary>
        /// Method to compare IDisplayItem equality
        /// </summary>
        /// <param name="original"></param>
        /// <param name="compare"></param>
        /// <param name="ignoreID"></param>
        /// <param name="ignoreSequence"></param>
        /// <returns></returns>
        public static bool IsEqual(IDisplayItem original, IDisplayItem compare, bool ignoreID = true, bool ignoreSequence = true)
        {
            // Name, IsSelected, ItemID and ItemTypeID are always compared; Name uses string ==,
            // which is ordinal and case-sensitive. Example: items that differ only in Sequence 1
            // vs 2 are equal with the defaults, but not when ignoreSequence is false.
            var retVal = original.Name == compare.Name;
            retVal = retVal && original.IsSelected == compare.IsSelected;
            retVal = retVal && original.ItemID == compare.ItemID;
            retVal = retVal && original.ItemTypeID == compare.ItemTypeID;

            // Each && short-circuits, so after the first mismatch the remaining comparisons are
            // skipped and false is returned.
            if (!ignoreID)
            {
                retVal = retVal && original.ID == compare.ID;
            }

            if (!ignoreSequence)
            {
                retVal = retVal && original.Sequence == compare.Sequence;
            }

            return retVal;
        }
    }

    /// <summary>
    /// DisplayColumn Implementation
    /// </summary>
    public class DisplayColumn
    {
        public long ID { get; set; }
        /// <summary>
        /// Typed int here, while DisplayItem and Sort use DisplayItemTokenType for the same
        /// concept.
        /// </summary>
        public int ItemTypeID { get; set; }
        public long ItemID { get; set; }
        public long QueryID { get; set; }
    }

    /// <summary>
    /// A named subclass of List&lt;DisplayColumn&gt; with no added members.
    /// </summary>
    public class DisplayColumnList : List<DisplayColumn>
    {
    }

    /// <summary>
    /// ISort Implementation
    /// </summary>
    [DataContract(Name = "qsort")]
    public class Sort : ISort
    {
        /// <summary>
        /// Same members as DisplayItem plus Order, which lets a sort be built from a display item.
        /// </summary>
        [DataMember(Name = "sortid")]
        public long ID { get; set; }
        [DataMember(Name = "selected")]
        public bool IsSelected { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "sorttypeid")]
        public DisplayItemTokenType ItemTypeID { get; set; }
        [DataMember(Name = "sortitemid")]
        public long ItemID { get; set; }
        [DataMember(Name = "sortorder")]
        public SortOrder Order { get; set; }
        [DataMember(Name = "sortsequence")]
        public int Sequence { get; set; }

        /// <summary>
        /// Create an ISort from an IDisplayItem
        /// </summary>
        /// <param name="toClone"></param>
        /// <returns></returns>
        public static Sort Copy(IDisplayItem toClone)
        {
            // IDisplayItem has no sort direction, so Order is set to Unknown; callers must assign
            // Ascending or Descending themselves.
            return new Sort()
            {
                ID = toClone.ID,
                IsSelected = toClone.IsSelected,
                Name = toClone.Name,
                ItemID = toClone.ItemID,
                ItemTypeID = toClone.ItemTypeID,
                Order = SortOrder.Unknown,
                Sequence = toClone.Sequence,
            };
        }

        /// <summary>
        /// Create an ISort from an ISort
        /// </summary>
        /// <param name="toClone"></param>
        /// <returns></returns>
        public static Sort Copy(ISort toClone)
        {
            // Copies every ISort property, including Order, into a new Sort.
            return new Sort()
            {
                ID = toClone.ID,
                IsSelected = toClone.IsSelected,
                Name = toClone.Name,
                ItemID = toClone.ItemID,
                ItemTypeID = toClone.ItemTypeID,
                Order = toClone.Order,
                Sequence = toClone.Sequence,
            };
        }

        /// <summary>
        /// Compare two ISorts for equality
        /// </summary>
        /// <param name="original"></param>
        /// <param name="compare"></param>
        /// <param name="ignoreID"></param>
        /// <param name="ignoreSequence"></param>
        /// <param name="ignoreOrder"></param>
        /// <returns></returns>
        public static bool IsEqual(ISort original, ISort compare, bool ignoreID = true, bool ignoreSequence = true, bool ignoreOrder = true)
        {
            // Mirrors DisplayItem.IsEqual with an extra Order check. With all defaults, ID,
            // Sequence and Order are ignored, so an Ascending and a Descending sort on the same
            // item compare equal.
            var retVal = original.Name == compare.Name;
            retVal = retVal && original.IsSelected == compare.IsSelected;
            retVal = retVal && original.ItemID == compare.ItemID;
            retVal = retVal && original.ItemTypeID == compare.ItemTypeID;

            if (!ignoreID)
            {
                retVal = retVal && original.ID == compare.ID;
            }

            if (!ignoreSequence)
            {
                retVal = retVal && original.Sequence == compare.Sequence;
            }

            // Passing ignoreOrder false makes the Ascending vs Descending pair above unequal.
            if (!ignoreOrder)
            {
                retVal = retVal && original.Order == compare.Order;
            }

            return retVal;
        }
    }

    /// <summary>
    /// IQueryKeywordRecordConfiguration Implementation
    /// </summary>
    public class QueryKeywordRecordConfiguration : IQueryKeywordRecordConfiguration
    {
        /// <summary>
        /// Has no DataContract, so unlike most classes here it defines no short serialized names.
        /// </summary>
        public IList<IKeyword> Keywords { get; set; }
        public IList<IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// Both lists start empty so keywords and records can be appended immediately after
        /// construction.
        /// </summary>
        public QueryKeywordRecordConfiguration()
        {
            Keywords = new List<IKeyword>();
            KeywordRecords = new List<IKeywordRecord>();
        }
    }
}
