/*
 * Contracts for building and running keyword queries. Query elements contribute select, from,
 * where, order-by and group-by fragments against a shared QueryGeneratorState. Builders work on a
 * QueryElementSet for a session and query state. Sortable document and folder queries collect
 * display and sort items before they execute. The history and constraint interfaces add naming,
 * and date range, custom query and keyword filters.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Per-column settings for a result item: order, visibility, sorting, width, grouping and
    /// filtering.
    /// </summary>
    public interface IQueryDisplayItem
    {
        Meldanix.DisplayItemOrder SortOrder { get; }
        bool Display { get; }
        bool Sort { get; }
        long ColumnWidth { get; }
        long GroupIndex { get; }
        long FilterIndex { get; }
        Meldanix.Common.Core.DisplayItemFilterType FilterType { get; }
        bool UseCustomHeading { get; }
    }

    /// <summary>
    /// Elements must also implement ICloneable.
    /// </summary>
    public interface IQueryElement : ICloneable
    {
        bool IsPrimaryDisplay(QueryDisplayItem displayItem);
        string Alias { get; }
        string Tag { get; set; }
        Meldanix.Keywords.IKeywordTypeContainer Context { get; set; }
        string TableName { get; }
        IQueryElement PrimaryElement { get; set; }
        bool JoinToPrimary { get; }
        string CountColumn { get; }
        bool ContainsDisplayColumn { get; set; }
        long SelectColumnCount { get; }
        /// <summary>
        /// Takes a column index alongside the shared generator state and clause description;
        /// SelectColumnCount gives how many select columns the element has.
        /// </summary>
        bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index);
        long GetSortItemColumn(QueryDisplayItem item);
        QuerySortOrder SortOrder { get; }
        bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc);
        bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc);
        bool GetOrderByClause(QueryGeneratorState queryState);
        bool GetGroupByClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index);
    }

    internal interface IQueryElementBuilder
    {
        bool Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements);
    }

    public interface IQueryHistory
    {
        bool AddToHistory { get; set; }
        void AutoName();
        string Name { get; set; }
        Meldanix.Keywords.KeyQueryType QueryType { get; }
        bool IsCQ { get; }
        long IconID { get; }
    }

    public interface IQueryWithConstraints
    {
        bool AddDateRange(DateTime startDate, DateTime endDate);
        bool AddCustomQuery(CustomQuery query);
        /// <summary>
        /// Overloads accept a custom query object or its numeric id.
        /// </summary>
        bool AddCustomQuery(long id);
        bool AddKeyword(Meldanix.Common.Core.Keywords.Keyword key, Meldanix.Keywords.KeywordOperator op, Meldanix.Keywords.KeywordRelation relation);
    }

    public interface ISortableDocumentQuery : ISortableQuery, ICloneable
    {
        DocumentResults Execute();
        /// <summary>
        /// The type parameter must derive from DocumentResults and have a public parameterless
        /// constructor, so an implementation can create and return the caller's own results
        /// subclass.
        /// </summary>
        TcustomResults InternalExecute<TcustomResults>() where TcustomResults : DocumentResults, new();
    }

    public interface ISortableFolderQuery : ISortableQuery, ICloneable
    {
        FolderResults Execute();
        /// <summary>
        /// Same pattern for folders: any FolderResults subclass with a parameterless constructor.
        /// </summary>
        TcustomResults InternalExecute<TcustomResults>() where TcustomResults : FolderResults, new();
    }

    public interface ISortableQuery : ICloneable
    {
        /// <summary>
        /// Display and sort items can be given as an attribute, a keyword type object, a keyword
        /// type name or an id. The overloads without a DisplayItemOrder leave the order to the
        /// implementation.
        /// </summary>
        bool AddDisplayAttribute(Meldanix.DisplayItemAttribute attribute);
        bool AddDisplayItem(QueryDisplayItem item);
        bool AddDisplayKeywordType(KeywordType keyType);
        bool AddDisplayKeywordType(string name);
        bool AddDisplayKeywordType(long id);
        bool AddSortAttribute(Meldanix.DisplayItemAttribute attribute);
        bool AddSortAttribute(Meldanix.DisplayItemAttribute attribute, Meldanix.DisplayItemOrder order);
        bool AddSortKeywordType(KeywordType keyType);
        bool AddSortKeywordType(KeywordType keyType, Meldanix.DisplayItemOrder order);
        bool AddSortKeywordType(string name, Meldanix.DisplayItemOrder order);
        bool AddSortKeywordType(string name);
        bool AddSortKeywordType(long id, Meldanix.DisplayItemOrder order);
        bool AddSortKeywordType(long id);
        /// <summary>
        /// Display and sort lists can be cleared separately or together.
        /// </summary>
        void ClearDisplay();
        void ClearSort();
        void ClearSortAndDisplay();
        List<QueryDisplayItem> DisplayItems { get; }
    }
}
