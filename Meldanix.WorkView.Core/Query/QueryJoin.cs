/*
 * Models one node of a join tree in which each side is either a query table or an earlier join,
 * and turns the tree into a Meldanix Data Join for a filter query. The constructors fix which side
 * is a table and which is a join, and record the node's own tables plus the earlier joins' tables.
 * BuildMeldanixDataJoin walks the tree left side first and passes the accumulated Join through a
 * ref parameter. ToMeldanixDataJoin then attaches the select columns collected from every node.
 * Clone copies the tree and rebinds every select column and the condition to the cloned tables by
 * alias and column name.
 */
using Meldanix.Data.Legacy;
using System;
using System.Collections.Generic;


namespace Meldanix.WorkView.Core.Query
{
    #region QueryJoin

    internal class QueryJoin : ICloneable, IQueryJoin
    {
        /// <summary>
        /// Shared by all public constructors so that the column list, the table list and an empty
        /// condition exist before initialize runs; the condition still needs Condition.Add before a
        /// build.
        /// </summary>
        private QueryJoin()
        {
            _selectColumns = new List<KeyValuePair<string, IQueryJoinColumn>>();
            _tables = new List<IQueryJoinTable>();
            _joinCondition = new QueryJoinCondition();
        }

        /// <summary>
        /// Each of the four constructors sets exactly one of table or earlier join on each side,
        /// and rejects a null side.
        /// </summary>
        public QueryJoin(IQueryJoinTable left, IQueryJoinTable right, JoinType type, IQueryItemService queryItemService)
            : this()
        {
            _queryItemService = queryItemService;
            if (left == null) throw new ArgumentNullException("Left JoinTable is null");
            if (right == null) throw new ArgumentNullException("Right JoinTable is null");

            initialize(left, null, right, null, type);
        }

        public QueryJoin(IQueryJoin leftPreviousJoin, IQueryJoinTable right, JoinType type, IQueryItemService queryItemService)
            : this()
        {
            _queryItemService = queryItemService;
            if (leftPreviousJoin == null) throw new ArgumentNullException("Left Previous Join is null");
            if (right == null) throw new ArgumentNullException("Right JoinTable is null");

            initialize(null, leftPreviousJoin, right, null, type);
        }

        public QueryJoin(IQueryJoinTable left, IQueryJoin rightPreviousJoin, JoinType type, IQueryItemService queryItemService)
            : this()
        {
            _queryItemService = queryItemService;
            if (left == null) throw new ArgumentNullException("Left JoinTable is null");
            if (rightPreviousJoin == null) throw new ArgumentNullException("Right Previous Join is null");

            initialize(left, null, null, rightPreviousJoin, type);
        }

        public QueryJoin(IQueryJoin leftPreviousJoin, IQueryJoin rightPreviousJoin, JoinType type, IQueryItemService queryItemService)
            : this()
        {
            _queryItemService = queryItemService;
            if (leftPreviousJoin == null) throw new ArgumentNullException("Left Previous Join is null");
            if (rightPreviousJoin == null) throw new ArgumentNullException("Right Previous Join is null");

            initialize(null, leftPreviousJoin, null, rightPreviousJoin, type);
        }

        /// <summary>
        /// Tables receives this node's own tables first and then the earlier joins' Tables as they
        /// are at this moment; tables added to an earlier join later are not copied in, whereas
        /// QueryJoinTables walks the tree again on each read.
        /// </summary>
        private void initialize(IQueryJoinTable leftTable, IQueryJoin leftJoin, IQueryJoinTable rightTable, IQueryJoin rightJoin, JoinType type)
        {
            _leftTable = leftTable;
            _leftPrevJoin = leftJoin;

            _rightTable = rightTable;
            _rightPrevJoin = rightJoin;

            _type = type;

            addTable(leftTable);
            addTable(rightTable);

            if (leftJoin != null) addTables(leftJoin.Tables);
            if (rightJoin != null) addTables(rightJoin.Tables);
        }

        public List<IQueryJoinTable> Tables => _tables;

        public IQueryJoinCondition Condition => _joinCondition;

        public JoinType Type => _type;

        /// <summary>
        /// Builds a new list on every read by recursing through the earlier joins, so lookups such
        /// as FindJoinTableBy also see nested tables.
        /// </summary>
        public List<IQueryJoinTable> QueryJoinTables
        {
            get
            {
                var tables = new List<IQueryJoinTable>();
                GetTables(tables);
                return tables;
            }
        }

        /// <summary>
        /// Also rebuilt on each read: this node's columns first, then those of the left and right
        /// earlier joins, recursively.
        /// </summary>
        public List<KeyValuePair<string, IQueryJoinColumn>> SelectColumns
        {
            get
            {
                var columns = new List<KeyValuePair<string, IQueryJoinColumn>>();
                GetSelectColumns(columns);
                return columns;
            }
        }

        public void AddSelectColumn(IQueryJoinColumn column, string alias)
        {
            // The alias becomes the pair's key, and duplicate aliases or columns are not rejected.
            _selectColumns.Add(new KeyValuePair<string, IQueryJoinColumn>(alias, column));
        }

        public IQueryJoinTable FindJoinTableBy(string joinTableAlias)
        {
            // Returns the first table whose alias matches exactly, or null when none does.
            return QueryJoinTables.Find(match => match.Alias == joinTableAlias);
        }

        public Join ToMeldanixDataJoin()
        {
            // Starts from null; the recursive build has to produce a Join before the select
            // columns are attached.
            Join dataJoin = null;
            BuildMeldanixDataJoin(ref dataJoin);

            // Select columns are added only after the whole join is built, in SelectColumns order.
            foreach (KeyValuePair<string, IQueryJoinColumn> kvp in SelectColumns)
            {
                dataJoin.AddSelectColumn(kvp.Value.JoinColumn, kvp.Key);
            }

            return dataJoin;
        }

        private void addTable(IQueryJoinTable table)
        {
            // Null sides are skipped, so a side given as an earlier join adds nothing here.
            if (table == null) return;
            _tables.Add(table);
        }

        private void addTables(List<IQueryJoinTable> tables)
        {
            if (tables != null && tables.Count > 0)
            {
                foreach (IQueryJoinTable table in tables)
                {
                    addTable(table);
                }
            }
        }

        /// <summary>
        /// Traverses down a list of QueryJoins and returns a list of all of the QueryJoinTables
        /// </summary>
        /// <param name="tables">This is the list of QueryJoinTables that will have all the found 
        /// QueryJoinTables added to</param>
        public void GetTables(List<IQueryJoinTable> tables)
        {
            // Order is left table, right table, then the left and right earlier joins' tables,
            // depth first.
            if (_leftTable != null)
                tables.Add(_leftTable);
            if (_rightTable != null)
                tables.Add(_rightTable);
            if (_leftPrevJoin != null)
                _leftPrevJoin.GetTables(tables);
            if (_rightPrevJoin != null)
                _rightPrevJoin.GetTables(tables);
        }

        /// <summary>
        /// Traverses down a list of QueryJoins and returns a list of all of the 
        /// SelectColumns added in the joins
        /// </summary>
        /// <param name="columns">This is the list of 
        /// KeyValuePair<string, IQueryJoinColumn> that will have all the found SelectColumns
        /// added to.</param>
        public void GetSelectColumns(List<KeyValuePair<string, IQueryJoinColumn>> columns)
        {
            columns.AddRange(_selectColumns);
            if (_leftPrevJoin != null)
                _leftPrevJoin.GetSelectColumns(columns);
            if (_rightPrevJoin != null)
                _rightPrevJoin.GetSelectColumns(columns);
        }

        public void BuildMeldanixDataJoin(ref Join join)
        {
            // The left earlier join builds into the same ref, so its result becomes the left
            // operand of this node's Join.
            if (_leftPrevJoin != null)
            {
                _leftPrevJoin.BuildMeldanixDataJoin(ref join);
            }

            if (_rightPrevJoin != null)
            {
                // The right earlier join builds into its own variable starting from null, so its
                // chain stays separate from the left one.
                Join rightJoin = null;
                _rightPrevJoin.BuildMeldanixDataJoin(ref rightJoin);
                if (_leftTable != null)
                {
                    join = new Join(_leftTable.JoinTable, rightJoin, this._type);
                    _addJoinCondition(join, _joinCondition);
                }
                else
                {
                    // With an earlier join on each side, the two built joins are combined with
                    // JoinType.Inner, whatever _type holds.
                    join = new Join(join, rightJoin, JoinType.Inner);
                    _addJoinCondition(join, _joinCondition);
                }
            }
            else if (_leftTable != null && _rightTable != null)
            {
                // Two plain tables start a new chain, so join must still be null here; a non-null
                // value throws.
                if (join == null)
                {
                    join = new Join(_leftTable.JoinTable, _rightTable.JoinTable, _type);
                    _addJoinCondition(join, _joinCondition);
                }
                else
                    throw new Exception("An unexpected error has occured while building the query for a filter.");
            }
            else if (_leftTable != null)
            {
                // A left table on its own takes the accumulated join as its right operand.
                join = new Join(_leftTable.JoinTable, join, _type);
                _addJoinCondition(join, _joinCondition);
            }
            else if (_rightTable != null)
            {
                // Case of an earlier join on the left and a table on the right: for A joined to B
                // as the left join and table C, this yields Join(Join(A, B), C, _type), with each
                // level carrying its own condition.
                join = new Join(join, _rightTable.JoinTable, this._type);
                _addJoinCondition(join, _joinCondition);
            }
        }

        private void _addJoinCondition(Join join, IQueryJoinCondition joinCondition)
        {
            // Both callers pass _joinCondition, so the left column, right column and operator all
            // come from this node's condition; a condition without both columns set fails here.
            join.Condition.Add(_joinCondition.LeftColumn.JoinColumn,
                    joinCondition.RightColumn.JoinColumn, joinCondition.Op);
        }

        /// <summary>
        /// The clone gets its own condition, whose columns point at the cloned tables; the
        /// source's condition is left as it was.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field, including the shared _queryItemService, and each
            // reference field that must not be shared is then replaced.
            QueryJoin clone = this.MemberwiseClone() as QueryJoin;
            // The clone's Tables list holds only its own cloned left and right tables, not those
            // of the earlier joins; QueryJoinTables still reaches those by recursion.
            clone._tables = new List<IQueryJoinTable>(_tables.Count);
            // The earlier joins are cloned before the select columns are rebound, because
            // rebinding searches the clone's whole tree.
            if (_leftPrevJoin != null)
                clone._leftPrevJoin = _leftPrevJoin.Clone() as IQueryJoin;
            if (_rightPrevJoin != null)
                clone._rightPrevJoin = _rightPrevJoin.Clone() as IQueryJoin;
            if (_leftTable != null)
            {
                clone._leftTable = _leftTable.Clone() as IQueryJoinTable;
                clone._tables.Add(clone._leftTable);
            }
            else
            { clone._leftTable = null; }
            if (_rightTable != null)
            {
                clone._rightTable = _rightTable.Clone() as IQueryJoinTable;
                clone._tables.Add(clone._rightTable);
            }
            else
            { clone._rightTable = null; }

            //Add in the select columns
            clone._selectColumns = new List<KeyValuePair<string, IQueryJoinColumn>>(_selectColumns.Count);
            // Each select column is matched to the cloned table with the same alias and to the
            // column with the same name, then rebuilt through the query item service; table
            // aliases need to be unique in the tree, because the first match wins.
            foreach (KeyValuePair<string, IQueryJoinColumn> kvp in _selectColumns)
            {
                JoinColumn joinColToFind = kvp.Value.JoinColumn;
                string tableAliasToFind = kvp.Value.QueryJoinTable.Alias;

                //Determine join table here
                IQueryJoinTable joinTable = clone.QueryJoinTables.Find(match => match.Alias == tableAliasToFind);
                if (joinTable == null)
                {
                    throw new Exception(String.Format("Could not find the cloned JoinTable ({0}) " +
                        "associated to the SelectColumn ({1})", tableAliasToFind, joinColToFind.ColumnName));
                }

                //find and set column here
                JoinColumn joinColToUse = joinTable[joinColToFind.ColumnName];
                if (joinColToUse == null)
                {
                    throw new Exception(String.Format("Could not find the JoinColumn ({0}) associated to the " +
                        "SelectColumn", joinColToFind.ColumnName));
                }
                IQueryJoinColumn queryJoinCol = _queryItemService.CreateQueryJoinColumn(joinTable, joinColToUse);

                //set the select columns
                clone._selectColumns.Add(new KeyValuePair<string, IQueryJoinColumn>(kvp.Key, queryJoinCol));
            }

            //Add in the join condition
            clone._joinCondition = new QueryJoinCondition();
            // Both condition columns must be set on the source, or their lookup dereferences null.
            clone._joinCondition.Add(getJoinColumnForClonedJoinCondition(clone, _joinCondition.LeftColumn),
                getJoinColumnForClonedJoinCondition(clone, _joinCondition.RightColumn), _joinCondition.Op);

            return clone;
        }

        private IQueryJoinColumn getJoinColumnForClonedJoinCondition(IQueryJoin clone, IQueryJoinColumn queryJoinColumnToMatch)
        {
            // Same lookup as for select columns, by alias and then by column name, against the
            // clone's whole table tree.
            IQueryJoinTable joinTableToUse = clone.QueryJoinTables.Find(match =>
                match.Alias == queryJoinColumnToMatch.QueryJoinTable.Alias);

            if (joinTableToUse == null)
            {
                throw new Exception(string.Format("Could not find the cloned JoinTable ({0}) associated to the " +
                    "SelectColumn ({1})", queryJoinColumnToMatch.QueryJoinTable.Alias,
                    queryJoinColumnToMatch.JoinColumn.ColumnName));
            }

            JoinColumn joinColToUse = joinTableToUse[queryJoinColumnToMatch.JoinColumn.ColumnName];
            if (joinColToUse == null)
            {
                throw new Exception(string.Format("Could not find the JoinColumn ({0}) associated to the SelectColumn",
                    queryJoinColumnToMatch.JoinColumn.ColumnName));
            }
            return _queryItemService.CreateQueryJoinColumn(joinTableToUse, joinColToUse);
        }

        /// <summary>
        /// The constructors set exactly one of _leftTable or _leftPrevJoin, and likewise one of the
        /// two right-side fields.
        /// </summary>
        private IQueryJoinTable _leftTable;
        private IQueryJoinTable _rightTable;
        private IQueryJoin _leftPrevJoin;
        private IQueryJoin _rightPrevJoin;
        private IQueryJoinCondition _joinCondition;
        /// <summary>
        /// Holds only this node's own select columns; nested ones stay in the earlier joins.
        /// </summary>
        private List<KeyValuePair<string, IQueryJoinColumn>> _selectColumns;
        private JoinType _type;
        private List<IQueryJoinTable> _tables;
        private readonly IQueryItemService _queryItemService;
    }

    #endregion
}
