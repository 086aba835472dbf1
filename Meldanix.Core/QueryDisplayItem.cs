/*
 * Describes one column of a query result, which can be a keyword, a document attribute, a Workview
 * column or an agenda item. Each constructor picks a concrete QueryDisplayItemState subclass and
 * stores it in _state. Nearly every property and CreateSortElement only forward to that state, so
 * every constructor must assign _state before anything reads a property. Clone copies the item and
 * then clones the state as well, so the copy can be changed without touching the original. The
 * static helpers map DisplayItemAttribute values to table and column info or to names, and they
 * sort attributes into groups.
 */
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Logging;

namespace Meldanix.Core
{
    /// <summary>
    /// A query display item
    /// </summary>
    public class QueryDisplayItem : ICloneable, IQueryDisplayItem, global::Meldanix.IQueryDisplayItem
    {
        /// <summary>
        /// Abstract class representing the different kinds of attributes
        /// </summary>
        internal abstract class AttributeType
        {
            /// <summary>
            /// The attribute this type stands for. It is set once by the constructor and read back
            /// through Token.
            /// </summary>
            private DisplayItemAttribute _attribute;

            /// <summary>
            /// Each concrete attribute type supplies its own sort logic. This signature takes no
            /// sort-table set and no KeyQueryType, unlike QueryDisplayItem.CreateSortElement.
            /// </summary>
            internal abstract void CreateSortElement(Session session,
                                                     QueryClauseDescription desc,
                                                     QueryStateBase state,
                                                     QueryElementSet queryElements);

            public AttributeType(DisplayItemAttribute attribute)
            {
                _attribute = attribute;
            }

            public DisplayItemAttribute Token
            {
                get { return _attribute; }
            }

            /// <summary>
            /// Concrete attribute types supply the column heading and the keyword data type used
            /// for their values.
            /// </summary>
            public abstract string Heading { get; }

            public abstract KeywordDataType DataType { get; }
        }

        /// <summary>
        /// Constructor to create query display item of a keyword type
        /// </summary>
        /// <param name="keyType">The type of the keyword type to be added</param>
        internal QueryDisplayItem(KeywordType keyType) : this(null, keyType, 0) { }
        internal QueryDisplayItem(KeywordType keyType, DisplayItemOrder order) : this(null, keyType, order) { }
        /// <summary>
        /// Every keyword constructor ends up here. The shorter overloads pass a null token, and the
        /// one-argument form also passes 0 as the order. SortOrder is written straight into the new
        /// state because all item properties read from _state.
        /// </summary>
        internal QueryDisplayItem(IQueryDisplayItem token, KeywordType keyType, DisplayItemOrder order)
        {
            _state = new KeywordQueryDisplayItemState(this, token, keyType);
            _state.SortOrder = order;
        }

        /// <summary>
        /// Constructor to create query display item of an attribute type
        /// </summary>
        /// <param name="token">The DisplayItemAttribute of the item to be added</param>
        internal QueryDisplayItem(DisplayItemAttribute token) : this(token, 0) { }
        /// <summary>
        /// This builds an attribute column with no display token. The one-argument overload above
        /// passes 0 as its order.
        /// </summary>
        internal QueryDisplayItem(DisplayItemAttribute token, DisplayItemOrder order)
        {
            _state = new AttributeQueryDisplayItemState(this, token);
            _state.SortOrder = order;
        }
        /// <summary>
        /// This is the attribute form that also carries a display token. It uses the same state
        /// type as the token-only constructor.
        /// </summary>
        internal QueryDisplayItem(IQueryDisplayItem token, DisplayItemAttribute attribute, DisplayItemOrder order)
        {
            _state = new AttributeQueryDisplayItemState(this, token, attribute);
            _state.SortOrder = order;
        }

        internal QueryDisplayItem(AttributeType type) : this(type, 0) { }
        /// <summary>
        /// The column is built from an AttributeType object rather than a bare
        /// DisplayItemAttribute. The one-argument overload passes 0 as its order.
        /// </summary>
        internal QueryDisplayItem(AttributeType type, DisplayItemOrder order)
        {
            _state = new AttributeQueryDisplayItemState(this, type);
            _state.SortOrder = order;
        }

        /// <summary>
        /// Constructor to create a query display item from a Workview column
        /// </summary>
        /// <param name="dataColumnName">The name of the Workview column</param>
        /// <param name="index">The index of the column</param>
        public QueryDisplayItem(string dataColumnName, string heading, KeywordDataType dataType, long index)
        {
            // Precision is passed as 0 here. The Workview state keeps a precision only for
            // Currency columns anyway.
            _state = new WorkviewQueryDisplayItemState(this, dataColumnName, heading, dataType, 0, index);
        }

        /// <summary>
        /// Constructor to create a query display item from a Workview column
        /// </summary>
        /// <param name="dataColumnName">The name of the Workview column</param>
        /// <param name="index">The index of the column</param>
        public QueryDisplayItem(string dataColumnName, string heading, KeywordDataType dataType, long precision, long index)
        {
            // The given precision survives only if dataType is Currency. For any other type,
            // WorkviewQueryDisplayItemState stores 0.
            _state = new WorkviewQueryDisplayItemState(this, dataColumnName, heading, dataType, precision, index);
        }

        /// <summary>
        /// Constructor to create agenda display item
        /// </summary>
        /// <param name="heading">The heading of the column</param>
        /// <param name="index">The index of the column</param>
        public QueryDisplayItem(string heading, long index)
        {
            // An agenda column is always Character data. It is shown at the given index, and its
            // sort step does nothing.
            _state = new AgendaItemQueryDisplayItemState(this, heading, index);
        }

        /// <summary>
        /// Returns true if and only if the given DisplayItemAttribute is one which requires GROUP BY 
        /// and SELECT DISTINCT to retrieve the value
        /// </summary>
        /// <param name="attribute">DisplayItemAttribute to check</param>
        /// <returns>True if GROUP BY is needed, otherwise false</returns>
        internal static bool IsGroupByClauseNeeded(DisplayItemAttribute attribute)
        {
            // Of all attribute values, only NoteTable_NoteNum returns true.
            return attribute == DisplayItemAttribute.NoteTable_NoteNum;
        }

        /// <summary>
        /// Returns the column information (table name, column name, width) for
        /// the given <see pref="DisplayItemAttribute"/>.  This only works on BasicDocumentAttributes.
        /// </summary>
        /// <param name="attribute">The <see pref="DisplayItemAttribute"/> for which information is desired</param>
        /// <returns>A Tuple<string, string, long, string> containing the table name, attribute name, width, and default heading</returns>
        public static Tuple<string, string, long, string> ColumnInfoFromAttribute(DisplayItemAttribute attribute)
        {
            // Item_ItemTypeNum and ItemType_ItemTypeName both map to doctype.itemtypename with
            // heading "Document Type", so a type-number column is shown as the type name.
            // Item_ItemNum and Item_UserNum report width 0. Any attribute not listed, for example
            // Item_Institution, throws a plain Exception, so callers must pass only the listed
            // values.
            switch (attribute)
            {
                case DisplayItemAttribute.Item_ItemName:
                    return new Tuple<string, string, long, string>("itemdata", "itemname", 350, "Document Name");
                case DisplayItemAttribute.Item_ItemTypeNum:
                case DisplayItemAttribute.ItemType_ItemTypeName:
                    return new Tuple<string, string, long, string>("doctype", "itemtypename", 250, "Document Type");
                case DisplayItemAttribute.Item_ItemDate:
                    return new Tuple<string, string, long, string>("itemdata", "itemdate", 120, "Document Date");
                case DisplayItemAttribute.Item_DateStored:
                    return new Tuple<string, string, long, string>("itemdata", "datestored", 120, "Date Stored");
                case DisplayItemAttribute.Item_ItemNum:
                    return new Tuple<string, string, long, string>("itemdata", "itemnum", 0, "Document Handle");
                case DisplayItemAttribute.Item_UserNum:
                    return new Tuple<string, string, long, string>("itemdata", "usernum", 0, "Author ID");
                case DisplayItemAttribute.UserAccount_UserName:
                    return new Tuple<string, string, long, string>("useraccount", "username", 100, "Author");
                case DisplayItemAttribute.ItemLifeCycle_TransDate:
                    return new Tuple<string, string, long, string>("itemlc", "transdate", 200, "Arrival Time");
                case DisplayItemAttribute.LifeCycleState_StateName:
                    return new Tuple<string, string, long, string>("lcstate", "statename", 150, "Workflow Queue");
                case DisplayItemAttribute.NoteTable_NoteText:
                    return new Tuple<string, string, long, string>("notetable", "notetext", 400, "Note Contents");
                case DisplayItemAttribute.NoteTable_NoteNum:
                    return new Tuple<string, string, long, string>("notetable", "notenum", 50, "Note Count");
                case DisplayItemAttribute.NoteType_NoteTypeName:
                    return new Tuple<string, string, long, string>("notetype", "notetypename", 200, "Note Type");
                case DisplayItemAttribute.Item_BatchNum:
                    return new Tuple<string, string, long, string>("itemdata", "batchnum", 50, "Batch Number");
                default:
                    throw new Exception("The given DisplayItemAttribute is not supported.");
            }
        }

        /// <summary>
        /// Takes the given attribute name and tries to convert it into a DisplayItemAttribute.
        /// This method is not case sensitive and ignores spaces.
        /// </summary>
        /// <param name="name">The given attribute name</param>
        /// <returns>A DisplayItemAttribute or DisplayItemAttribute.Invalid if no matching attribute was found</returns>
        public static DisplayItemAttribute AttributeFromName(string name)
        {
            // A null or empty name returns Invalid without logging. An unknown non-empty name does
            // log, in the default case below.
            if (String.IsNullOrEmpty(name))
            {
                return DisplayItemAttribute.Invalid;
            }

            // all of these are slightly redundant/forward-thinking, by design
            // in case we change our attribute enum
            switch (name.Replace(" ", "").ToLowerInvariant())
            {
                // Spaces are removed and the name is lower-cased first. For example, "Document
                // Date" becomes "documentdate" and maps to Item_ItemDate, and "Arrival Time" maps
                // to ItemLifeCycle_TransDate. The strings "17", "18" and "19" are accepted
                // alongside the full-text names.
                case "archivaldate":
                case "datestored":
                    return DisplayItemAttribute.Item_DateStored;
                case "batchnum":
                    return DisplayItemAttribute.Item_BatchNum;
                case "documentdate":
                case "itemdate":
                    return DisplayItemAttribute.Item_ItemDate;
                case "documentid":
                case "itemnum":
                    return DisplayItemAttribute.Item_ItemNum;
                case "name":
                case "documentname":
                case "itemname":
                    return DisplayItemAttribute.Item_ItemName;
                case "documenttype":
                case "itemtypenum":
                    return DisplayItemAttribute.Item_ItemTypeNum;
                case "documenttypegroup":
                case "itemtypegroupnum":
                    return DisplayItemAttribute.ItemType_ItemTypeGroupNum;
                case "documenttypename":
                case "itemtypename":
                    return DisplayItemAttribute.ItemType_ItemTypeName;
                case "institution":
                    return DisplayItemAttribute.Item_Institution;
                case "author":
                case "username":
                    return DisplayItemAttribute.UserAccount_UserName;
                case "arrivaltime":
                case "transdate":
                    return DisplayItemAttribute.ItemLifeCycle_TransDate;
                case "assignedto":
                    return DisplayItemAttribute.ItemLifeCycle_AssignedTo;
                case "priority":
                    return DisplayItemAttribute.ItemLifeCycle_Priority;
                case "usernum":
                    return DisplayItemAttribute.Item_UserNum;
                case "workflowlifecycle":
                case "lifecyclename":
                    return DisplayItemAttribute.ItemLifeCycle_ItemLCName;
                case "workflowqueue":
                case "statename":
                    return DisplayItemAttribute.LifeCycleState_StateName;
                case "maxdocrev":
                case "revisioncount":
                    return DisplayItemAttribute.Document_MaxDocRev;
                case "notecontents":
                case "notetext":
                    return DisplayItemAttribute.NoteTable_NoteText;
                case "notecount":
                case "notenum":
                    return DisplayItemAttribute.NoteTable_NoteNum;
                case "notetypename":
                    return DisplayItemAttribute.NoteType_NoteTypeName;
                case "noteid":
                    return DisplayItemAttribute.NoteId;
                case "notepagenum":
                    return DisplayItemAttribute.NotePageNum;
                case "noterevision":
                    return DisplayItemAttribute.NoteRevision;
                case "datemodified":
                    return DisplayItemAttribute.Item_DateModified;
                case "foldername":
                    return DisplayItemAttribute.Folder_FolderName;
                case "foldernum":
                    return DisplayItemAttribute.Item_FolderNum;
                case "foldertypename":
                    return DisplayItemAttribute.Folder_FolderTypeName;
                case "17":
                case "fulltextscore":
                    return DisplayItemAttribute.Text_FTScore;
                case "18":
                case "fulltextfiletypename":
                    return DisplayItemAttribute.Text_DocType;
                case "19":
                case "fulltextsummary":
                    return DisplayItemAttribute.Text_Summary;
                case "ownedby":
                    return DisplayItemAttribute.Item_OwnedBy;
                case "deletedby":
                    return DisplayItemAttribute.Item_DeletedBy;
                case "datedeleted":
                    return DisplayItemAttribute.Item_DateDeleted;
                default:
                    // An unrecognised name is written to the error viewer at Error level and gives
                    // Invalid; no exception is thrown. Callers have to check for Invalid
                    // themselves.
                    ErrorViewerWriter.Write(-1, "Invalid Attribute name: " + name, LogLevel.Error);
                    return DisplayItemAttribute.Invalid;
            }
        }

        /// <summary>
        /// Takes the given DisplayItemAttribute and converts it to a string representation
        /// </summary>
        internal static string AttributeToName(DisplayItemAttribute attribute)
        {
            // This is not an exact inverse of AttributeFromName. NoteTable_NoteNum gives
            // "notecount", which maps back. Item_DocumentName gives "contentname", which
            // AttributeFromName does not accept. Invalid and ItemLifeCycle_AssignedTo both give an
            // empty string. Item_OrderInPage and Folder_OrderInFolder share "seqnum". Any value
            // not listed throws InvalidOperationException.
            switch (attribute)
            {
                case DisplayItemAttribute.Invalid: return "";
                case DisplayItemAttribute.Item_DateStored: return "datestored";
                case DisplayItemAttribute.ItemLifeCycle_TransDate: return "transdate";
                case DisplayItemAttribute.ItemLifeCycle_AssignedTo: return "";
                case DisplayItemAttribute.UserAccount_UserName: return "username";
                case DisplayItemAttribute.Item_UserNum: return "usernum";
                case DisplayItemAttribute.Item_BatchNum: return "batchnum";
                case DisplayItemAttribute.Item_DocumentName: return "contentname";
                case DisplayItemAttribute.Item_OrderInPage:
                case DisplayItemAttribute.Folder_OrderInFolder: return "seqnum";
                case DisplayItemAttribute.Item_ItemDate: return "itemdate";
                case DisplayItemAttribute.Item_ItemNum: return "itemnum";
                case DisplayItemAttribute.Item_ItemName: return "itemname";
                case DisplayItemAttribute.Item_ItemTypeNum: return "itemtypenum";
                case DisplayItemAttribute.ItemType_ItemTypeGroupNum: return "itemtypegroupnum";
                case DisplayItemAttribute.ItemType_ItemTypeName: return "itemtypename";
                case DisplayItemAttribute.Item_Institution: return "institution";
                case DisplayItemAttribute.NoteTable_NoteText: return "notetext";
                case DisplayItemAttribute.NoteTable_NoteNum: return "notecount";
                case DisplayItemAttribute.NoteType_NoteTypeName: return "notetypename";
                case DisplayItemAttribute.Document_MaxDocRev: return "maxdocrev";
                case DisplayItemAttribute.LifeCycleState_StateName: return "statename";
                case DisplayItemAttribute.LifeCycleState_StateNum: return "statenum";
                case DisplayItemAttribute.ItemLifeCycle_Status: return "status";
                case DisplayItemAttribute.NoteId: return "noteid";
                case DisplayItemAttribute.NotePageNum: return "notepagenum";
                case DisplayItemAttribute.NoteRevision: return "noterevision";
                case DisplayItemAttribute.Text_LineNumber: return "linenumber";
                case DisplayItemAttribute.Text_HitString: return "texthitstring";
                case DisplayItemAttribute.Text_PageNumber: return "pagenumber";
                case DisplayItemAttribute.Item_DateModified: return "datemodified";
                case DisplayItemAttribute.Folder_FolderName: return "foldername";
                case DisplayItemAttribute.Item_FolderNum: return "foldernum";
                case DisplayItemAttribute.Folder_FolderTypeName: return "foldertypename";
                case DisplayItemAttribute.ItemLifeCycle_ItemLCName: return "lifecyclename";
                case DisplayItemAttribute.Item_OwnedBy: return "ownedby";
                case DisplayItemAttribute.Text_DocType: return "fulltextfiletypename";
                case DisplayItemAttribute.Text_FTScore: return "fulltextscore";
                case DisplayItemAttribute.Text_Summary: return "fulltextsummary";
                case DisplayItemAttribute.Item_DeletedBy: return "deletedby";
                case DisplayItemAttribute.Item_DateDeleted: return "datedeleted";
                default:
                    throw new InvalidOperationException("Attribute not recognized: " +
                          attribute.ToString());
            }
        }

        /// <summary>
        /// This is a Comparison delegate for List.Sort and orders ascending by DisplayIndex. Both
        /// arguments are dereferenced, so a null item throws.
        /// </summary>
        public static int CompareByDisplayIndex(QueryDisplayItem qdi1, QueryDisplayItem qdi2)
        {
            return qdi1.DisplayIndex.CompareTo(qdi2.DisplayIndex);
        }

        /// <summary>
        /// Same as CompareByDisplayIndex, but it orders ascending by SortIndex.
        /// </summary>
        public static int CompareBySortIndex(QueryDisplayItem qdi1, QueryDisplayItem qdi2)
        {
            return qdi1.SortIndex.CompareTo(qdi2.SortIndex);
        }

        /// <summary>
        /// Returns true if and only if the given DisplayItemAttribute is a folder-only attribute
        /// </summary>
        /// <param name="attribute">Attribute to check</param>
        /// <returns>True if folder-only, otherwise false</returns>
        internal static bool IsFolderSpecificColumn(DisplayItemAttribute attribute)
        {
            // The result depends on the numeric order of the enum. It is true for values from
            // Item_FolderNum up to, but not including, Text_FTScore, and for the six values right
            // after ItemLifeCycle_ItemLCName. Adding or reordering enum members changes which
            // attributes count as folder-only.
            return (attribute >= DisplayItemAttribute.Item_FolderNum &&
                    attribute < DisplayItemAttribute.Text_FTScore) ||
                   (attribute > DisplayItemAttribute.ItemLifeCycle_ItemLCName &&
                    attribute <= DisplayItemAttribute.ItemLifeCycle_ItemLCName + 6);
        }

        internal static bool IsColumnValueExternalToOnBase(DisplayItemAttribute attribute)
        {
            // True only for the three full-text attributes: score, file type name and summary.
            return attribute == DisplayItemAttribute.Text_FTScore ||
                   attribute == DisplayItemAttribute.Text_DocType ||
                   attribute == DisplayItemAttribute.Text_Summary;
        }

        internal QueryDisplayItemState CopyState()
        {
            // Returns a separate clone of the state. The "as" cast yields null if the state's
            // Clone returns some other type.
            return _state.Clone() as QueryDisplayItemState;
        }

        /// <summary>
        /// WVDataColumnName gives an empty string for every state except Workview. Precision,
        /// below, gives 0 in the same cases.
        /// </summary>
        public string WVDataColumnName => _state is WorkviewQueryDisplayItemState workviewQueryDisplayItemState ? workviewQueryDisplayItemState.DataColumnName : "";

        public long Precision => _state is WorkviewQueryDisplayItemState workviewQueryDisplayItemState ? workviewQueryDisplayItemState.Precision : 0;

        /// <summary>
        /// These properties forward straight to _state. A setter therefore changes only this item's
        /// own state object, which Clone duplicates.
        /// </summary>
        public DisplayItemTokenType Type => _state.TokenType;

        public DisplayItemAttribute TokenValue => _state.Token;

        public KeywordType KeywordType => _state.KeywordType;

        public bool Display { get { return _state.Display; } set { _state.Display = value; } }

        public bool Sort { get { return _state.Sort; } set { _state.Sort = value; } }

        /// <summary>
        /// Group, Filter and Index are internal here. Outside the assembly they can only be read,
        /// through the explicit interface members below.
        /// </summary>
        internal bool Group { get { return _state.Group; } set { _state.Group = value; } }

        internal bool Filter { get { return _state.Filter; } set { _state.Filter = value; } }

        internal long Index { get { return _state.Index; } set { _state.Index = value; } }
        public long DisplayIndex { get { return _state.DisplayIndex; } set { _state.DisplayIndex = value; } }

        public long SortIndex { get { return _state.SortIndex; } set { _state.SortIndex = value; } }

        public long GroupIndex { get { return _state.GroupIndex; } set { _state.GroupIndex = value; } }

        public long FilterIndex { get { return _state.FilterIndex; } set { _state.FilterIndex = value; } }

        public KeywordDataType DataType => _state.DataType;

        public DisplayItemOrder SortOrder { get { return _state.SortOrder; } set { _state.SortOrder = value; } }

        public DisplayItemFilterType FilterType { get { return _state.FilterType; } set { _state.FilterType = value; } }

        public string Heading => _state.Heading;

        /// <summary>
        /// Workview and agenda states throw NotImplementedException on both get and set, so use
        /// this only for keyword or attribute items.
        /// </summary>
        public IQueryDisplayItem DisplayToken { get { return _state.DisplayToken; } set { _state.DisplayToken = value; } }

        public long ColumnWidth { get { return _state.Width; } set { _state.Width = value; } }

        public bool UseCustomHeading => _state.UseCustomHeading;

        #region IQueryDisplayItem Members
        /// <summary>
        /// Explicit implementations of the outer-namespace interface. They expose the internal
        /// members read-only and return KeywordType as IKeywordType. DisplayColumnType is the enum
        /// name of Type.
        /// </summary>
        bool global::Meldanix.IQueryDisplayItem.Group
        {
            get { return Group; }
        }

        bool global::Meldanix.IQueryDisplayItem.Filter
        {
            get { return Filter; }
        }

        long global::Meldanix.IQueryDisplayItem.Index
        {
            get { return Index; }
        }

        global::Meldanix.Keywords.IKeywordType global::Meldanix.IQueryDisplayItem.KeywordType
        {
            get { return KeywordType; }
        }

        string global::Meldanix.IQueryDisplayItem.DisplayColumnType
        {
            get { return Type.ToString(); }
        }
        #endregion IQueryDisplayItem Members

        /// <summary>
        /// Keeping track of a lot of different data, need to implement a clone method
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies the reference to _state. The next line swaps in a cloned
            // state, so changing the copy's Display, Sort or index values leaves the original
            // alone.
            QueryDisplayItem otherQdi = (QueryDisplayItem)MemberwiseClone();
            otherQdi._state = _state.Clone() as QueryDisplayItemState;

            return otherQdi;
        }

        public override string ToString()
        {
            return _state.ToString();
        }

        internal void CreateSortElement(Session session,
                                        QueryClauseDescription desc,
                                        HashSet<string> sortTables,
                                        QueryStateBase state,
                                        QueryElementSet queryElements,
                                        KeyQueryType queryType)
        {
            // The state decides what sort element, if any, is added to queryElements. Workview
            // adds a NullQueryElement and agenda adds nothing.
            _state.CreateSortElement(session, desc, sortTables, state, queryElements, queryType);
        }

        /// <summary>
        /// This is set by every constructor and is never null afterwards. All instance members read
        /// it.
        /// </summary>
        private QueryDisplayItemState _state;
    }

    /// <summary>
    /// This state holds a Workview data column. Its token type is WVAttribute, its token is
    /// Workview_Attribute, it has no keyword type, and it never uses a custom heading.
    /// </summary>
    internal class WorkviewQueryDisplayItemState : QueryDisplayItemState
    {
        string _heading;
        KeywordDataType _dataType;
        long _precision;

        internal WorkviewQueryDisplayItemState(QueryDisplayItem parent, string dataColumnName, string heading, KeywordDataType dataType, long precision, long index)
            : base(parent)
        {
            _heading = heading;
            _dataType = dataType;
            // Precision is kept only for Currency. For example, a Numeric column built with
            // precision 2 stores 0.
            _precision = dataType == KeywordDataType.Currency ? precision : 0;
            // Both Index and DisplayIndex take the given index, and Display is turned on, so a new
            // Workview column is visible at that position.
            Index = index;
            DisplayIndex = index;
            Display = true;
            DataColumnName = dataColumnName;
        }

        internal override DisplayItemTokenType TokenType
        {
            get { return DisplayItemTokenType.WVAttribute; }
        }

        internal override DisplayItemAttribute Token
        {
            get { return DisplayItemAttribute.Workview_Attribute; }
        }

        internal string DataColumnName { get; private set; }

        internal override IQueryDisplayItem DisplayToken
        {
            get { throw new NotImplementedException("Display Token is not implemented for WorkviewQueryDisplayItemState"); }
            set { throw new NotImplementedException("Display Token is not implemented for WorkviewQueryDisplayItemState"); }
        }

        internal override KeywordType KeywordType
        {
            get { return null; }
        }

        internal override KeywordDataType DataType
        {
            get { return _dataType; }
        }

        internal override string Heading
        {
            get { return _heading; }
        }

        internal override bool UseCustomHeading
        {
            get { return false; }
        }

        internal override void CreateSortElement(Session session, QueryClauseDescription desc, HashSet<string> sortTables, QueryStateBase state, QueryElementSet queryElements, KeyQueryType queryType)
        {
            // No table or column is sorted here. A NullQueryElement pointing back to the owning
            // item is added, and sortTables, desc and state go unused.
            var nullSort = new NullQueryElement();
            nullSort.SortItem = Parent;
            queryElements.Add(nullSort);
        }

        public override string ToString()
        {
            // A null heading falls back to fixed text, so ToString never returns null.
            if (_heading != null)
            {
                return _heading;
            }
            return "Heading not set";
        }

        internal override long Precision
        {
            get { return _precision; }
        }
    }

    /// <summary>
    /// This state holds an agenda column. It has a fixed AgendaAttribute token type and always
    /// Character data.
    /// </summary>
    internal class AgendaItemQueryDisplayItemState : QueryDisplayItemState
    {
        internal AgendaItemQueryDisplayItemState(QueryDisplayItem parent, string heading, long index)
            : base(parent)
        {
            // Heading and DataType are get-only auto properties, so they can be assigned only
            // here. The overrides below that are never assigned keep their defaults.
            Heading = heading;
            DataType = KeywordDataType.Character;
            Index = index;
            DisplayIndex = index;
            Display = true;
        }

        internal override DisplayItemTokenType TokenType
        {
            get { return DisplayItemTokenType.AgendaAttribute; }
        }

        internal override DisplayItemAttribute Token
        {
            get { return DisplayItemAttribute.Agenda_Attribute; }
        }

        internal override IQueryDisplayItem DisplayToken
        {
            get { throw new NotImplementedException("Display Token is not implemented for AgendaItemQueryDisplayItemState"); }
            set { throw new NotImplementedException("Display Token is not implemented for AgendaItemQueryDisplayItemState"); }
        }

        /// <summary>
        /// This is never assigned, so KeywordType is always null and UseCustomHeading is always
        /// false.
        /// </summary>
        internal override KeywordType KeywordType
        {
            get;
        }

        internal override KeywordDataType DataType
        {
            get;
        }

        internal override string Heading
        {
            get;
        }

        internal override bool UseCustomHeading
        {
            get;
        }

        /// <summary>
        /// Left empty on purpose in effect: agenda columns add nothing to the query's sort
        /// elements.
        /// </summary>
        internal override void CreateSortElement(Session session, QueryClauseDescription desc, HashSet<string> sortTables, QueryStateBase state, QueryElementSet queryElements, KeyQueryType queryType)
        {
        }

        /// <summary>
        /// Returns the heading, or fixed fallback text when the heading is null.
        /// </summary>
        public override string ToString()
        {
            if (Heading != null)
            {
                return Heading;
            }
            return "Heading not set";
        }
    }
}
