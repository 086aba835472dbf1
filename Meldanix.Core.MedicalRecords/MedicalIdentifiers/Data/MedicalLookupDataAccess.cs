/*
 * Builds dynamic SQL queries over the PrimaryTable type, runs them and turns each result row into
 * a TableContainer. The public methods build their query through buildQuery, either directly or
 * through buildPrimaryIdentifiersQuery, or build one inline from a list of ids. buildQuery selects
 * columns (or a count) and left-joins the tables named in the result columns. addQueryTokens then
 * joins any other tables the tokens need and adds one WHERE condition per token. The list of
 * joined tables passes from the join step to the token step so that no table is joined twice, and
 * getPrimaryColumnForTable supplies every join column. Each row is mapped by
 * LoadContainerFromResult, which also gives the container the stored Session.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Select = Meldanix.Data.DynamicQuery.Select;
using Join = Meldanix.Data.DynamicQuery.Join;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Data
{
    /// <summary>
    /// Data access for pulling back charts from a lookup table.
    /// </summary>
    /// <typeparam name="TableContainer">The table container to return.</typeparam>
    /// <typeparam name="PrimaryTable">The primary container to return.</typeparam>
    internal sealed class MedicalLookupDataAccess<TableContainer, PrimaryTable> : DataAccessBase
        where TableContainer : DataObjectContainer<PrimaryTable>, IMedicalIdentifier, new()
        where PrimaryTable : DataObject, new()
    {
        /// <summary>
        /// The base class gets only the data source name; the session itself is kept so that loaded
        /// containers can be handed it.
        /// </summary>
        internal MedicalLookupDataAccess(Session session) : base(session.DataSourceName)
        {
            Session = session;
        }

        /// <summary>
        /// Read only by LoadContainerFromResult, which assigns it to containers that implement
        /// ICoreSessionState.
        /// </summary>
        private Session Session { get; }

        /// <summary>
        /// Returns the raw joined rows without mapping them to containers. The query adds the join
        /// key column of each secondary table to the caller's resultColumns, so that object grows
        /// as a side effect.
        /// </summary>
        internal IEnumerable<AggregateDataObject> GetMatchingRecords(IEnumerable<IQueryToken> queryTokens, ResultColumns resultColumns)
        {
            return buildQuery<PrimaryTable>(queryTokens, resultColumns).ExecuteList(NewDataOperation());
        }

        internal long GetMatchingRecordCount(IEnumerable<IQueryToken> queryTokens, ResultColumns resultColumns)
        {
            // The count form selects only COUNT of PrimaryTable's key column, but it still gets
            // the same result-column joins and token filters as the full query.
            AggregateDataObject ado = buildQuery<PrimaryTable>(queryTokens, resultColumns, true).Execute(NewDataOperation());

            // The column used to read the count back must resolve exactly as in buildQuery's count
            // branch: PrimaryTable's key column, resolved against PrimaryTable itself.
            DatabaseColumn col = DatabaseColumn.Create(getPrimaryColumnForTable<PrimaryTable>(typeof(PrimaryTable)), TableDefinitionManager.GetTableDefinition<PrimaryTable>());

            // A null count value comes back as 0.
            return (long?)ado.GetSqlCount(col).Value ?? 0;
        }

        #region public methods

        /// <summary>
        /// Gets a single container from the lookup table based on assigning authority and primary identifiers.
        /// </summary>
        /// <param name="primaryID">The primary id.</param>
        /// <param name="assigningAuthority">The assigning authority (optional).</param>
        /// <param name="queryTokens">The query tokens (optional).</param>
        /// <returns>A single container or null, if not found.</returns>
        public TableContainer GetTableContainerFromPrimaryIdentifiers(string primaryID, string assigningAuthority, QueryTokenList queryTokens)
        {
            Guard.StringIsNotNullOrWhitespace(primaryID, nameof(primaryID));
            // The token list must exist because buildPrimaryIdentifiersQuery appends the
            // identifier tokens to it, which also changes the caller's list.
            Guard.VerifyArgumentNotNull(queryTokens);

            // The instance exists only to read PrimaryIdentifierMetaDataType, which is an instance
            // member of the interface.
            IMedicalIdentifier container = new TableContainer();
            ChartMetaData metaData = ChartMetaData.GetChartMetaData(DataSourceName)[container.PrimaryIdentifierMetaDataType];

            // The assigning authority is required only when the metadata says so. Otherwise it may
            // be blank, and then no authority condition is added to the query.
            if (metaData.UsesAssigningAuthority)
            {
                Guard.StringIsNotNullOrWhitespace(assigningAuthority, nameof(assigningAuthority));
            }

            IEnumerable<AggregateDataObject> aggregateList = buildPrimaryIdentifiersQuery<TableContainer, PrimaryTable>(primaryID, assigningAuthority, queryTokens).ExecuteList(NewDataOperation());

            TableContainer matchingRecord = null;
            // if our ado count is not 1, we have reached an ambigious info state and should return null
            if (aggregateList != null && aggregateList.Count() == 1)
            {
                // Two matching rows give null, just as zero rows do, so a caller cannot tell "not
                // found" from "ambiguous".
                matchingRecord = LoadContainerFromResult(aggregateList.First());
            }

            return matchingRecord;
        }

        public TList GetListFromPrimaryIdentifier<TList>(string primaryID)
            where TList : DataObjectList<TableContainer>, new()
        {
            // Passes an empty authority and allows it, so only the primary id filters the rows.
            // TableContainer supplies the identifier metadata.
            return GetListFromPrimaryIdentifier<TList, TableContainer>(primaryID, string.Empty, true);
        }

        /// <summary>
        /// Gets a list of containers from the lookup table based on assigning authority and primary identifiers.
        /// </summary>
        /// <param name="primaryID">The primary id.</param>
        /// <param name="assigningAuthority">The assigning authorityy, may be empty if <paramref name="allowEmptyAssigningAuthority"/> is true</param>
        /// <param name="allowEmptyAssigningAuthority">true if empty.</param>
        /// <returns>An empty list if results not found</returns>
        public TList GetListFromPrimaryIdentifier<TList, TLookupContainer>(string primaryID, string assigningAuthority, bool allowEmptyAssigningAuthority)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
        {
            // PrimaryTable becomes the lookup table and the token list starts empty, so both
            // identifier tokens filter PrimaryTable columns and no join is added for them.
            return GetListFromPrimaryIdentifier<TList, TLookupContainer, PrimaryTable>(primaryID, assigningAuthority, allowEmptyAssigningAuthority, new QueryTokenList());
        }

        /// <summary>
        /// Gets a list of containers from the lookup table based on assigning authority and primary identifiers.
        /// </summary>
        /// <param name="primaryID">The primary id.</param>
        /// <param name="assigningAuthority">The assigning authorityy, may be empty if <paramref name="allowEmptyAssigningAuthority"/> is true</param>
        /// <param name="queryTokens">The query tokens.</param>
        /// <param name="allowEmptyAssigningAuthority">true if empty.</param>
        /// <returns>An empty list if results not found</returns>
        public TList GetListFromPrimaryIdentifier<TList, TLookupContainer, TLookupTable>(string primaryID, string assigningAuthority, bool allowEmptyAssigningAuthority, QueryTokenList queryTokens)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupContainer : IMedicalIdentifier, new()
            where TLookupTable : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(primaryID, nameof(primaryID));
            if (!allowEmptyAssigningAuthority)
            {
                // When an empty authority is allowed, a blank value just leaves out the authority
                // condition.
                Guard.StringIsNotNullOrWhitespace(assigningAuthority, nameof(assigningAuthority));
            }

            // TLookupContainer chooses the metadata and TLookupTable the table the identifier
            // tokens filter. The rows still come from PrimaryTable. Because the tokens are strict
            // foreign keys, a different TLookupTable is inner-joined on the shared key.
            IEnumerable<AggregateDataObject> aggregateList = buildPrimaryIdentifiersQuery<TLookupContainer, TLookupTable>(primaryID, assigningAuthority, queryTokens).ExecuteList(NewDataOperation());

            TList recordList = new TList();
            // Unlike the single-container lookup, every row is mapped with no ambiguity check. No
            // match gives an empty list.
            foreach (AggregateDataObject record in aggregateList)
            {
                recordList.Add(LoadContainerFromResult(record));
            }

            return recordList;
        }

        /// <summary>
        /// Gets records by lookup record id. This should only return one record at most so it will not pull back more than one.
        /// </summary>
        /// <param name="idList">The primary id list to retrieve records for.</param>
        /// <returns></returns>
        public TList GetListFromIDList<TList>(IEnumerable<long> idList)
            where TList : DataObjectList<TableContainer>, new()
        {
            // The ids are materialized once so the overload can read Count and enumerate them
            // again. With PrimaryTable as the lookup table, no join is built.
            return GetListFromIDList<TList, PrimaryTable>(idList.ToList());
        }

        /// <summary>
        /// Gets records from a known list of lookup record ids. 
        /// This should only return one record at most so it will not pull back more than one.
        /// </summary>
        /// <param name="idList">The primary id list to retrieve records for.</param>
        /// <returns></returns>
        public TList GetListFromIDList<TList, TLookupTable>(IList<long> idList)
            where TList : DataObjectList<TableContainer>, new()
            where TLookupTable : DataObject, new()
        {
            Guard.VerifyArgumentNotNull(idList, nameof(idList));

            DynamicQuery query = new DynamicQuery();
            // Only PrimaryTable's columns are selected; the joined table just narrows the rows.
            query.Add(Select.From<PrimaryTable>().End);

            // The column name comes from TLookupTable's own first key column, or from
            // PrimaryTable's first key column when TLookupTable has none but holds a column of
            // that name.
            string primaryIdentifierColumn = getPrimaryColumnForTable<PrimaryTable>(typeof(TLookupTable));
            // The one column name is bound twice: lookupSideIdentifierColumn to PrimaryTable's
            // definition and primarySideIdentifierColumn to TLookupTable's. The WHERE clauses
            // below filter on the PrimaryTable one.
            DatabaseColumn lookupSideIdentifierColumn = DatabaseColumn.Create(primaryIdentifierColumn, TableDefinitionManager.GetTableDefinition<PrimaryTable>());
            DatabaseColumn primarySideIdentifierColumn = DatabaseColumn.Create(primaryIdentifierColumn, TableDefinitionManager.GetTableDefinition<TLookupTable>());

            // When both type arguments are the same table, there is nothing to join and the id
            // filters PrimaryTable directly.
            if (typeof(PrimaryTable) != typeof(TLookupTable))
            {
                query.Add(InnerJoin.With<TLookupTable>().On.Column(lookupSideIdentifierColumn).Equals.Column(primarySideIdentifierColumn).End);
            }

            TList recordList = new TList();

            // A single id uses a plain equality condition. With no join, a result of anything
            // other than exactly one row leaves the list empty. With a join, every row is mapped,
            // so one id can produce several containers.
            if (idList.Count == 1)
            {
                query.Add(Where.Column(lookupSideIdentifierColumn).Equals.ConstantValue(idList.First()).End);
                IEnumerable<AggregateDataObject> aggregateList = query.Compile().ExecuteList(NewDataOperation());
                if (aggregateList != null)
                {
                    if (typeof(PrimaryTable) == typeof(TLookupTable))
                    {
                        if (aggregateList.Count() == 1)
                        {
                            recordList.Add(LoadContainerFromResult(aggregateList.First()));
                        }
                    }
                    else
                    {
                        foreach (AggregateDataObject record in aggregateList)
                        {
                            recordList.Add(LoadContainerFromResult(record));
                        }
                    }
                }
            }
            else
            {
                // The IN condition holds no values yet. They are supplied per execution, one slice
                // of ids at a time.
                query.Add(Where.Column(lookupSideIdentifierColumn).In.Values.End);
                DataOperation dataOperation = NewDataOperation();
                // All slices share one DataOperation, and the rows of each slice are appended in
                // turn with no count check.
                foreach (InClauseList values in idList.Slice().AsInClauseList())
                {
                    query.Compile().ExecuteList(dataOperation, values).Action(ado => recordList.Add(LoadContainerFromResult(ado)));
                }
            }

            return recordList;
        }

        #endregion

        #region private methods

        /// <summary>
        /// TLookupTable is the table the FROM clause names. countOnly swaps the column list for one
        /// COUNT of that table's key column.
        /// </summary>
        private IQuery buildQuery<TLookupTable>(IEnumerable<IQueryToken> queryTokens, ResultColumns resultColumns, bool countOnly = false)
            where TLookupTable : DataObject, new()
        {
            DynamicQuery query = new DynamicQuery();

            ICollection<Tuple<Type, JoinType>> joinedTables;
            if (countOnly)
            {
                TLookupTable table = new TLookupTable();
                DatabaseColumn lookupResultColumn = DatabaseColumn.Create(getPrimaryColumnForTable<TLookupTable>(typeof(TLookupTable)), TableDefinitionManager.GetTableDefinition<TLookupTable>());
                Select select = Select.Columns(lookupResultColumn.SQLCountOf()).From(table).End;
                query.Add(select);
            }
            else
            {
                List<DatabaseColumn> columns = new List<DatabaseColumn>();
                TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<TLookupTable>();

                // Every column of the main table is selected first, so its DataObject can be read
                // from each row.
                columns.AddRange(tableDef.Columns.Select(c => DatabaseColumn.Create(c.ColumnName, tableDef)));
                foreach (Type table in resultColumns.GetTables().Where(table => table != typeof(TLookupTable)))
                {
                    // For each other table, its join key is registered in resultColumns before its
                    // requested columns are read, so the key comes back with them.
                    columns.AddRange(getResultColumnsForTable<TLookupTable>(table, resultColumns).ToArray());
                }

                Select select = Select.Columns(columns.ToArray()).From(new TLookupTable()).End;
                query.Add(select);
            }

            // Joins are added after the select in both branches. The returned list tells
            // addQueryTokens which tables are already present.
            joinedTables = addResultColumnTableJoins<TLookupTable>(query, resultColumns, countOnly);
            addQueryTokens(query, queryTokens, joinedTables);

            return query.Compile();
        }

        /// <summary>
        /// Adds one Equals token for the primary id and, only when the authority is not blank, one
        /// for the authority, both on TLookupTable and marked strict. For example, id "A1" with a
        /// blank authority adds a single token on metaData.QueryColumn.
        /// </summary>
        private IQuery buildPrimaryIdentifiersQuery<TLookupContainer, TLookupTable>(string primaryID, string assigningAuthority, QueryTokenList queryTokens)
            where TLookupContainer : IMedicalIdentifier, new()
            where TLookupTable : DataObject, new()
        {
            IMedicalIdentifier container = new TLookupContainer();
            ChartMetaData metaData = ChartMetaData.GetChartMetaData(DataSourceName)[container.PrimaryIdentifierMetaDataType];

            if (!string.IsNullOrWhiteSpace(assigningAuthority))
            {
                queryTokens.Add<TLookupTable>(metaData.AssigningAuthorityQueryColumn, assigningAuthority, operatorType: Operator.Equals, strictForeignKey: true);
            }

            queryTokens.Add<TLookupTable>(metaData.QueryColumn, primaryID, operatorType: Operator.Equals, strictForeignKey: true);
            // An empty ResultColumns means only PrimaryTable's columns are selected and only the
            // tokens can add joins.
            return buildQuery<PrimaryTable>(queryTokens, new ResultColumns());
        }

        private IEnumerable<DatabaseColumn> getResultColumnsForTable<TLookupTable>(Type table, ResultColumns resultColumns)
            where TLookupTable : DataObject, new()
        {
            // The explicit string conversion of the DatabaseColumn is what ResultColumns.Add
            // takes. The join key is added each time this runs for the table.
            resultColumns.Add(table, (string)DatabaseColumn.Create(getPrimaryColumnForTable<TLookupTable>(table), TableDefinitionManager.GetTableDefinition(table)));
            return resultColumns.GetColumns(table);
        }

        /// <summary>
        /// Works in two passes. The first adds inner joins for strict tokens and collects the other
        /// tables; the second left-joins the collected tables that are still missing. joinedTables
        /// is updated in place, so the caller's collection grows.
        /// </summary>
        private void addQueryTokens(DynamicQuery query, IEnumerable<IQueryToken> queryTokens, ICollection<Tuple<Type, JoinType>> joinedTables)
        {
            ICollection<DataObject> requiredTables = new List<DataObject>();
            foreach (IQueryToken token in queryTokens)
            {
                // A strict foreign key token on another table forces an inner join, so rows
                // without a match in that table are dropped. A table already joined, in either
                // form, is not joined again; its WHERE condition then drops rows without a match.
                if (token.StrictForeignKey && typeof(PrimaryTable) != token.Table.GetType() && !joinedTables.Any(t => t.Item1 == token.Table.GetType()))
                {
                    DatabaseColumn lookupColumnID = DatabaseColumn.Create(getPrimaryColumnForTable<PrimaryTable>(token.Table.GetType()), TableDefinitionManager.GetTableDefinition<PrimaryTable>());
                    DatabaseColumn secondaryColumnID = DatabaseColumn.Create(getPrimaryColumnForTable<PrimaryTable>(token.Table.GetType()), TableDefinitionManager.GetTableDefinition(token.Table.GetType()));

                    query.Add(InnerJoin.With(token.Table).On.Column(lookupColumnID).Equals.Column(secondaryColumnID).End);
                    joinedTables.Add(new Tuple<Type, JoinType>(token.Table.GetType(), JoinType.Inner));
                }
                else if (typeof(PrimaryTable) != token.Table.GetType())
                {
                    // A non-strict token on another table only marks that table for a later left
                    // outer join.
                    requiredTables.Add(token.Table);
                }
                // Each token adds a WHERE condition whatever path it took above; tokens on
                // PrimaryTable need no join at all.
                addQueryColumnAndValue(query, token);
            }

            // The filter is evaluated lazily while joinedTables is being added to. If two tokens
            // name the same table, the second one is skipped after the first is joined.
            foreach (DataObject table in requiredTables.Where(t => !joinedTables.Any(jt => jt.Item1 == t.GetType())))
            {
                // The join key is resolved against PrimaryTable for both sides, so the name must
                // exist in the secondary table as well.
                DatabaseColumn lookupColumnID = DatabaseColumn.Create(getPrimaryColumnForTable<PrimaryTable>(table.GetType()), TableDefinitionManager.GetTableDefinition<PrimaryTable>());
                DatabaseColumn secondaryColumnID = DatabaseColumn.Create(getPrimaryColumnForTable<PrimaryTable>(table.GetType()), TableDefinitionManager.GetTableDefinition(table.GetType()));

                query.Add(LeftOuterJoin.With(table).On.Column(lookupColumnID).Equals.Column(secondaryColumnID).End);
                joinedTables.Add(new Tuple<Type, JoinType>(table.GetType(), JoinType.LeftOuter));
            }
        }

        /// <summary>
        /// Left-joins each result-column table other than TLookupTable on the shared key, so
        /// main-table rows without a match are kept with null secondary columns. A new list is made
        /// on each call.
        /// </summary>
        private ICollection<Tuple<Type, JoinType>> addResultColumnTableJoins<TLookupTable>(DynamicQuery query, ResultColumns resultColumns, bool countOnly)
            where TLookupTable : DataObject, new()
        {
            ICollection<Tuple<Type, JoinType>> joinedTables = new List<Tuple<Type, JoinType>>();

            foreach (Type table in resultColumns.GetTables().Where(table => table != typeof(TLookupTable)))
            {
                // An instance is needed because the join builder takes a DataObject. Activator
                // requires the type to have a public parameterless constructor.
                DataObject secondaryTableInstance = (DataObject)Activator.CreateInstance(table);

                string tableIDColumn = getPrimaryColumnForTable<TLookupTable>(table);
                DatabaseColumn secondaryColumnID = DatabaseColumn.Create(tableIDColumn, TableDefinitionManager.GetTableDefinition(table));

                DatabaseColumn lookupColumnID = DatabaseColumn.Create(tableIDColumn, TableDefinitionManager.GetTableDefinition<TLookupTable>());

                Join join = LeftOuterJoin.With(secondaryTableInstance).On.Column(secondaryColumnID).Equals.Column(lookupColumnID).End;
                query.Add(join);
                joinedTables.Add(new Tuple<Type, JoinType>(table, JoinType.LeftOuter));
            }

            return joinedTables;
        }


        /// <summary>
        /// Resolution order: the dependent table's own first key column wins, even when its name
        /// differs from the main table's key. Failing that, the main table's first key is used if
        /// the dependent table has a column of that name, compared ignoring case. Otherwise it
        /// throws. When tableType is TLookupTable itself and has no key, the "Unknown primary
        /// column" exception is raised.
        /// </summary>
        private string getPrimaryColumnForTable<TLookupTable>(Type tableType)
            where TLookupTable : DataObject, new()
        {
            TableDefinition dependentTableDef = TableDefinitionManager.GetTableDefinition(tableType);

            if (dependentTableDef.GetPrimaryColumnDefs().Any())
            {
                return dependentTableDef.GetPrimaryColumnDefs().FirstOrDefault().ColumnName;
            }

            TableDefinition primaryDef = TableDefinitionManager.GetTableDefinition<TLookupTable>();

            if (primaryDef.GetPrimaryColumnDefs().Any() && dependentTableDef.Columns.Any(col => col.ColumnName.Equals(primaryDef.GetPrimaryColumnDefs().FirstOrDefault().ColumnName, StringComparison.OrdinalIgnoreCase)))
            {
                return primaryDef.GetPrimaryColumnDefs().FirstOrDefault().ColumnName;
            }

            if (primaryDef.GetPrimaryColumnDefs().Any())
            {
                throw new InvalidOperationException("Primary column '" + primaryDef.GetPrimaryColumnDefs().FirstOrDefault().ColumnName + "' for primary table '" + primaryDef.TableName + "' could not be found on secondary table '" + dependentTableDef.TableName + "'.");
            }

            throw new InvalidOperationException("Unknown primary column for primary table '" + primaryDef.TableName + "' and secondary table '" + dependentTableDef.TableName + "'.");
        }

        private void addQueryColumnAndValue(DynamicQuery query, IQueryToken token)
        {
            // The column is bound to the definition of the token's table instance, so tokens on
            // joined tables filter those tables' columns.
            DatabaseColumn resultColumn = DatabaseColumn.Create(token.Column.ToString(), TableDefinitionManager.GetTableDefinition(token.Table));

            switch (token.Operator)
            {
                case Operator.Equals:
                    query.Add(Where.Column(resultColumn).Equals.ConstantValue(token.Value).End);
                    break;
                case Operator.NotEqual:
                    query.Add(Where.Column(resultColumn).NotEquals.ConstantValue(token.Value).End);
                    break;
                case Operator.LessThan:
                    query.Add(Where.Column(resultColumn).LessThan.ConstantValue(token.Value).End);
                    break;
                case Operator.GreaterThan:
                    query.Add(Where.Column(resultColumn).GreaterThan.ConstantValue(token.Value).End);
                    break;
                case Operator.LessThanOrEquals:
                    query.Add(Where.Column(resultColumn).LessThanEquals.ConstantValue(token.Value).End);
                    break;
                case Operator.GreaterThanOrEquals:
                    query.Add(Where.Column(resultColumn).GreaterThanEquals.ConstantValue(token.Value).End);
                    break;
                // Contains is written as LIKE with the token value unchanged; no wildcards are
                // added here.
                case Operator.Contains:
                    query.Add(Where.Column(resultColumn).Like.ConstantValue(token.Value).End);
                    break;
                default:
                    // An unsupported operator throws while the query is being built, before
                    // anything is executed.
                    throw new ArgumentException("Database operator not supported in where clause.");
            }
        }

        private TableContainer LoadContainerFromResult(AggregateDataObject ado)
        {
            // Only the PrimaryTable part of the joined row is converted into the container; the
            // columns selected from joined tables are not used here.
            TableContainer newContainer = ado.GetDataObject<PrimaryTable>().As<PrimaryTable, TableContainer>();
            if (newContainer is ICoreSessionState)
            {
                (newContainer as ICoreSessionState).Session = Session;
            }
            return newContainer;
        }
        #endregion
    }
}
