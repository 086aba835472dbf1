using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.WorkView.Core.Query;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a set of methods for accessing <see cref="IQueryItem"/> and associated objects.
/// </summary>
internal interface IQueryItemService
{
    /// <summary>
    /// Clears out cached query items for a given filter.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filter">The filter.</param>
    void ClearFilterQuery(ISession session, IFilter filter);

    /// <summary>
    /// Creates an attribute query info node.
    /// </summary>
    /// <param name="attr">The attribute.</param>
    /// <param name="alias">The attribute alias.</param>
    /// <returns>An instance of an attribute query info node.</returns>
    IQueryInfoNode CreateAttributeNode(IAttribute attr, string alias);

    /// <summary>
    /// Creates an instance of an attribute query info tree.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="wvClass">The class.</param>
    /// <param name="addressList">The list of addresses</param>
    /// <param name="fixedConstraints">Optional list of fixed constraints.</param>
    /// <param name="filterSorts">Optional filter sorts.</param>
    /// <returns>A query info tree.</returns>
    IQueryInfoTree CreateQueryInfoTree(
        ISession session,
        IClass wvClass,
        IDataAddressList addressList,
        IDataAddressList fixedConstraints,
        IDataAddressList filterSorts);

    /// <summary>
    /// Creates an instance of an attribute query info tree.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="wvClass">The class.</param>
    /// <param name="addressList">The list of addresses</param>
    /// <returns>A query info tree.</returns>
    IQueryInfoTree CreateQueryInfoTree(ISession session, IClass wvClass, string[] addressList);

    /// <summary>
    /// Creates an instance of an attribute query info tree.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="screen">The screen.</param>
    /// <param name="wvClass">The class.</param>
    /// <param name="addressList">The list of addresses</param>
    /// <returns>A query info tree.</returns>
    IQueryInfoTree CreateQueryInfoTree(
        ISession session,
        IScreen screen,
        IClass wvClass,
        IDataAddressList addressList);

    /// <summary>
    /// Creates an instance of a query item.
    /// </summary>
    /// <param name="generatedJoin"></param>
    /// <param name="mainTable"></param>
    /// <param name="td"></param>
    /// <param name="joinWhereClause"></param>
    /// <param name="joinOrderClause"></param>
    /// <param name="columnDataAddresses"></param>
    /// <returns>The query instance</returns>
    IQueryItem CreateQueryItem(
        GeneratedJoin generatedJoin,
        IQueryJoinTable mainTable,
        TableDefinition td,
        Meldanix.Data.Legacy.WorkViewCaseSensitiveJoinWhereClause joinWhereClause,
        Meldanix.Data.Legacy.JoinOrderClause joinOrderClause,
        List<string> columnDataAddresses);

    /// <summary>
    /// Creates an instance of a query item.
    /// </summary>
    /// <param name="generatedJoin"></param>
    /// <param name="mainTable"></param>
    /// <param name="td"></param>
    /// <param name="whereClause"></param>
    /// <param name="orderClause"></param>
    /// <param name="columnDataAddresses"></param>
    /// <param name="columnDefinitions"></param>
    /// <returns>The query instance</returns>
    IQueryItem CreateQueryItem(
        GeneratedJoin generatedJoin,
        IQueryJoinTable mainTable,
        TableDefinition td,
        Meldanix.Data.Legacy.WorkViewCaseSensitiveWhereClause whereClause,
        Meldanix.Data.Legacy.OrderClause orderClause,
        List<string> columnDataAddresses,
        List<ColumnDefinition> columnDefinitions);

    /// <summary>
    /// Creates the join
    /// </summary>
    /// <param name="leftPreviousJoin"></param>
    /// <param name="rightPreviousJoin"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IQueryJoin CreateQueryJoin(IQueryJoin leftPreviousJoin, IQueryJoin rightPreviousJoin, Meldanix.Data.Legacy.JoinType type);

    /// <summary>
    /// Creates the join
    /// </summary>
    /// <param name="leftPreviousJoin"></param>
    /// <param name="right"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IQueryJoin CreateQueryJoin(IQueryJoin leftPreviousJoin, IQueryJoinTable right, Meldanix.Data.Legacy.JoinType type);

    /// <summary>
    /// Creates the join
    /// </summary>
    /// <param name="left"></param>
    /// <param name="rightPreviousJoin"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IQueryJoin CreateQueryJoin(IQueryJoinTable left, IQueryJoin rightPreviousJoin, Meldanix.Data.Legacy.JoinType type);

    /// <summary>
    /// Creates the join
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IQueryJoin CreateQueryJoin(IQueryJoinTable left, IQueryJoinTable right, Meldanix.Data.Legacy.JoinType type);

    /// <summary>
    /// Creates the join column for the query join
    /// </summary>
    /// <param name="queryJoinTable"></param>
    /// <param name="joinColumn"></param>
    /// <returns></returns>
    IQueryJoinColumn CreateQueryJoinColumn(IQueryJoinTable queryJoinTable, Meldanix.Data.Legacy.JoinColumn joinColumn);

    /// <summary>
    /// Creates the join column for the query join
    /// </summary>
    /// <param name="queryJoinTable"></param>
    /// <param name="columnName"></param>
    /// <returns></returns>
    IQueryJoinColumn CreateQueryJoinColumn(IQueryJoinTable queryJoinTable, string columnName);

    /// <summary>
    /// Creates the join table for the query join
    /// </summary>
    /// <param name="joinTable"></param>
    /// <param name="tableAlias"></param>
    /// <returns></returns>
    IQueryJoinTable CreateQueryJoinTable(Meldanix.Data.Legacy.JoinTable joinTable, string tableAlias);

    /// <summary>
    /// Creates a relationship query info node.
    /// </summary>
    /// <param name="attr">The attribute.</param>
    /// <param name="alias">The attribute alias.</param>
    /// <returns>An instance of an attribute relationship query info node.</returns>
    IQueryInfoNode CreateRelationshipNode(IAttribute attr, string alias);

    /// <summary>
    /// Creates a relationship query info node at the top of the query tree.
    /// </summary>
    /// <param name="wvClass">The class.</param>
    /// <returns>An instance of an attribute relationship query info node.</returns>
    IQueryInfoNode CreateRelationshipNode(IClass wvClass);

#pragma warning disable CS0419
    /// <summary>
    /// Creates a stock attribute query info node.
    /// </summary>
    /// <param name="stockAttr">The stock attribute.</param>
    /// <param name="alias">The stock attribute alias.</param>
    /// <param name="parent">The parent.</param>
    /// <returns>An instance of an stock attribute query info node.</returns>
    IQueryInfoNode CreateStockAttributeNode(IStockAttribute stockAttr, string alias, IQueryInfoNode parent);
#pragma warning restore CS0419

    /// <summary>
    /// Generates the joint order clause.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filterSorts">the filter sorts.</param>
    /// <param name="queryJoin">The query join.</param>
    /// <returns>Join order clause</returns>
    Meldanix.Data.Legacy.JoinOrderClause GenerateJoinOrderClause(ISession session, IEnumerable<IFilterSort> filterSorts, IQueryJoin queryJoin);

    /// <summary>
    /// Generates the joint order clause.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filterSorts">the filter sorts.</param>
    /// <param name="joc">Join order clause.</param>
    /// <param name="queryJoin">The query join..</param>
    void GenerateJoinOrderClause(ISession session, IEnumerable<IFilterSort> filterSorts, Meldanix.Data.Legacy.JoinOrderClause joc, IQueryJoin queryJoin);

    /// <summary>
    /// Generates the join where clause.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filterConstraints">The filter constraints.</param>
    /// <param name="queryJoin">The query join.</param>
    /// <returns>Join where clause</returns>
    Meldanix.Data.Legacy.WorkViewCaseSensitiveJoinWhereClause GenerateJoinWhereClause(ISession session, ICoreObjectList<IFilterConstraint> filterConstraints, IQueryJoin queryJoin);

    /// <summary>
    /// Generates the order clause.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filterSorts">The filter sorts.</param>
    /// <returns>Order clause</returns>
    Meldanix.Data.Legacy.OrderClause GenerateOrderClause(ISession session, IEnumerable<IFilterSort> filterSorts);

    /// <summary>
    /// Generates the order clause.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filterSorts">The filter sorts.</param>
    /// <param name="orderClause">Order clause.</param>
    void GenerateOrderClause(ISession session, IEnumerable<IFilterSort> filterSorts, Meldanix.Data.Legacy.OrderClause orderClause);

    /// <summary>
    /// Generates the where clause.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="filterConstraints">The filter constraints.</param>
    /// <returns>Where clause</returns>
    Meldanix.Data.Legacy.WorkViewCaseSensitiveWhereClause GenerateWhereClause(ISession session, ICoreObjectList<IFilterConstraint> filterConstraints);

    /// <summary>
    /// Gets the filter queries.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <returns>Query Cache</returns>
    IQueryCache GetFilterQueries(ISession session);

    /// <summary>
    /// Gets the object queries.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <returns>Query Cache</returns>
    IQueryCache GetObjectQueries(ISession session);

    /// <summary>
    /// Gets the screen queries.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <returns>Query Cache</returns>
    IQueryCache GetScreenQueries(ISession session);
}
