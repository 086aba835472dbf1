/*
 * Declares a node in a tree describing a query, since each node holds child nodes of the same
 * type. A node carries an attribute and alias, join tables for its query, class and object tables,
 * and the aliased columns it selects. Its methods add the node along a parsed address of long ids,
 * append class, object and text-like tables, and build joins and fields from column definitions.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryInfoNode
    {
        bool AddToSelectColumns { get; set; }
        /// <summary>
        /// Because the children are a SortedList keyed by long, they enumerate in ascending key
        /// order, and adding a second child under an existing key throws.
        /// </summary>
        SortedList<long, IQueryInfoNode> ChildrenNodes { get; }
        List<long> EditorViewRelatedOdbcExternalAttributeIds { get; }
        bool ForceInSelect { get; set; }
        bool IsRelatedExternalAttr { get; }
        IQueryJoinTable QueryClassTable { get; }
        IQueryJoinTable QueryObjectTable { get; }
        IQueryJoinTable QueryTable { get; set; }
        QueryType QueryType { get; set; }
        string TableAlias { get; }
        IQueryJoin wvQueryJoin { get; set; }
        string Alias { get; }
        IAttribute Attribute { get; }

        List<KeyValuePair<string, IQueryJoinColumn>> SelectColumns { get; }

        /// <summary>
        /// Adds specified parsedAddress, queryColumn and fullTextQueryColumn of the current node to queryTable, 
        /// if addToSelectColumns is true - IQueryJoinColumn will be added to wvQueryJoin.SelectColumns
        /// </summary>
        void Add(ISession session, Queue<long> parsedAddress, string parentAlias, bool addToSelectColumns);
        void AppendClassTable();
        void AppendFormatlessTextTable(string columnName, string alias);
        void AppendFormattedTextTable(string columnName, string alias);
        void AppendMemoTable(string columnName, string alias);
        void AppendEncryptedAlphanumericTable(string columnName, string alias);
        void AppendObjectTable();
        void AppendTextTable(string columnName, string alias);
        GeneratedJoin GenerateJoin(List<ColumnDefinition> columns, IQueryJoinTable leftTable, GeneratedJoin generatedLeftJoin);
        void AppendField(IQueryInfoNode parent, List<ColumnDefinition> cols);
    }
}
