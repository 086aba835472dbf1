/*
 * Builds query items for a class from data addresses. Each constructor sets the base node's query
 * type and feeds every accepted address into the base node's tree, recording it in
 * _columnDataAddresses; most constructors then add an "activestatus" column. CreateQueryItem asks
 * the base node for a join, then builds either join or plain where and order clauses through the
 * query item service. The matching private overload appends key columns and hands the table
 * definition, clauses and address list to the service. _cols is shared state that grows across
 * calls, and _distinct keeps the value last passed to the three-argument CreateQueryItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Internal;
using Meldanix.Data;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.Query
{
    internal class QueryInfoTree : IQueryInfoTree
    {
        private IClass _wvClass;
        private ISession _session;
        private IQueryInfoNode _baseNode;
        /// <summary>
        /// Starts empty and gets the optional "activestatus" column in the constructors; the
        /// createQueryItem overloads add key columns such as "objectid" later, so its contents
        /// depend on how many items were already created.
        /// </summary>
        private List<ColumnDefinition> _cols = new List<ColumnDefinition>();
        /// <summary>
        /// Each address passed to addAddress, in call order and after the "97" rewrite; it is
        /// passed to the service with every item created.
        /// </summary>
        private List<string> _columnDataAddresses = new List<string>();
        private readonly IQueryItemService _queryItemService;
        /// <summary>
        /// Holds the first address that addAddress records and is not changed afterwards.
        /// </summary>
        private string _defaultSortDataAddress;
        /// <summary>
        /// Set only by the three-argument CreateQueryItem and kept for later calls; when true, the
        /// createQueryItem overloads add no "objectid" key column.
        /// </summary>
        private bool _distinct;

        /// <summary>
        /// The query type is Editor for editor version 2 or 3 and Reader otherwise, and it is set
        /// on the base node before any address is added.
        /// </summary>
        public QueryInfoTree(ISession session, IScreen screen, 
                              IClass wvClass, IDataAddressList addressList, 
                              IQueryItemService queryItemService,
                              IQueryInfoNode baseNode, 
                              IClassProvider classProvider, 
                              IAttributeProvider attributeProvider)
        {
            _session = session;
            _baseNode = baseNode;
            _wvClass = wvClass;
            _baseNode.QueryType = ((screen.EditorVersion == EditorVersion.Version2) || (screen.EditorVersion == EditorVersion.Version3)) ? QueryType.Editor : QueryType.Reader;
            _queryItemService = queryItemService;

            // Empty addresses are skipped before IsPersisted runs, because IsPersisted would pass
            // "" to Convert.ToInt64, which throws FormatException.
            foreach (IDataAddress addr in addressList.DataAddresses)
            {
                if (!string.IsNullOrEmpty(addr.DataAddress))
                    if (IsPersisted(wvClass, addr))
                        addAddress(addr, false);
            }
            // The "activestatus" column is added after all address columns and has no alias; any
            // one of the listed flags keeps it out.
            if (!wvClass.IsAnyFlagSet(ClassFlags.ExternalTable) && !wvClass.IsAnyFlagSet(ClassFlags.Collection) && !wvClass.IsAnyFlagSet(ClassFlags.FileCabinetEntity) && 
                !wvClass.IsAnyFlagSet(ClassFlags.LinkedExternal) && !wvClass.IsAnyFlagSet(ClassFlags.LinkedExternal))
                _cols.Add(new Meldanix.Data.ColumnDefinition("activestatus", Meldanix.Data.DataType.Integer));
        }
        /// <summary>
        /// Count query built from raw address strings. Unlike the editor/reader constructor, empty
        /// strings are not filtered, so every entry must parse as numbers.
        /// </summary>
        public QueryInfoTree(ISession session, IClass wvClass, string[] addressList, 
                             IQueryItemService queryItemService,
                             IQueryInfoNode baseNode, 
                             IClassProvider classProvider, 
                             IAttributeProvider attributeProvider)
        {
            _session = session;
            _baseNode = baseNode;
            _wvClass = wvClass;
            _baseNode.QueryType = QueryType.Count;
            _queryItemService = queryItemService;

            foreach (string add in addressList)
            {
                if (IsPersisted(wvClass, add))
                    addAddress(add, false);
            }
            if (!wvClass.IsAnyFlagSet(ClassFlags.ExternalTable) && !wvClass.IsAnyFlagSet(ClassFlags.Collection) && !wvClass.IsAnyFlagSet(ClassFlags.FileCabinetEntity) &&
                !wvClass.IsAnyFlagSet(ClassFlags.LinkedExternal) && !wvClass.IsAnyFlagSet(ClassFlags.LinkedExternal))
                _cols.Add(new Meldanix.Data.ColumnDefinition("activestatus", Meldanix.Data.DataType.Integer));
        }

        bool IsTransient(IClass wvClass, IDataAddress addr)
        {
            return IsTransient(wvClass, addr.DataAddress);
        }

        /// <summary>
        /// For a single-segment address, looks up the attribute by its numeric id and returns true
        /// only when it exists and is transient. Addresses containing '.' always return false.
        /// </summary>
        bool IsTransient(IClass wvClass, string strAddress)
        {
            if (strAddress.IndexOf('.') == -1)
            {
                IAttribute attr = wvClass.Attributes.Find(Convert.ToInt64(strAddress));
                if (attr != null && attr.IsTransient)
                    return true;
            }
            return false;
        }

        bool IsPersisted(IClass wvClass, IDataAddress addr)
        {
            return IsPersisted(wvClass, addr.DataAddress);
        }

        /// <summary>
        /// For a single-segment address such as "12", the attribute's own IsPersisted decides; an
        /// unknown id or a dotted address such as "12.5" counts as persisted. A non-numeric single
        /// segment makes Convert.ToInt64 throw.
        /// </summary>
        bool IsPersisted(IClass wvClass, string strAddress)
        {
            if (strAddress.IndexOf('.') == -1)
            {
                IAttribute attr = wvClass.Attributes.Find(Convert.ToInt64(strAddress));
                if (attr != null)
                    return attr.IsPersisted;
            }
            return true;
        }
        
        /// <summary>
        /// Display columns are filtered by IsPersisted, but fixed constraints and filter sorts are
        /// added unconditionally with fixedConstraint true. Column addresses are added first, so
        /// the first column address becomes _defaultSortDataAddress.
        /// </summary>
        public QueryInfoTree(
                              ISession session, 
                              IClass wvClass, 
                              IDataAddressList addressList, 
                              IDataAddressList fixedConstraints,
                              IDataAddressList filterSorts,
                              IQueryInfoNode baseNode,
                              IClassProvider classProvider, 
                              IAttributeProvider attributeProvider)
        {
            _session = session;
            _baseNode = baseNode;
            _baseNode.QueryType = QueryType.Unknown;
            _wvClass = wvClass;

            foreach (IDataAddress addr in addressList.DataAddresses)
                if (IsPersisted(wvClass, addr))
                    addAddress(addr, false);

            foreach (IDataAddress addr in fixedConstraints.DataAddresses)
                addAddress(addr, true);

            foreach (IDataAddress addr in filterSorts.DataAddresses)
                addAddress(addr, true);

            if (!wvClass.IsAnyFlagSet(ClassFlags.ExternalTable) && !wvClass.IsAnyFlagSet(ClassFlags.Collection) && !wvClass.IsAnyFlagSet(ClassFlags.FileCabinetEntity) &&
                !wvClass.IsAnyFlagSet(ClassFlags.LinkedExternal) && !wvClass.IsAnyFlagSet(ClassFlags.LinkedExternal))
                _cols.Add(new Meldanix.Data.ColumnDefinition("activestatus", Meldanix.Data.DataType.Integer));
        }

        #region IQueryInfoTree Members

        /// <summary>
        /// The base node's table; createQueryItem derives the table definition's name from it.
        /// </summary>
        public IQueryJoinTable QueryMainTable
        {
            get
            {
                return _baseNode.QueryTable;
            }
        }

        /// <summary>
        /// Returns a new array each time, so a caller's copy does not see columns added later.
        /// </summary>
        public Meldanix.Data.ColumnDefinition[] Columns
        {
            get { return _cols.ToArray(); }
        }

        /// <summary>
        /// The distinct flag stays set after this call and also affects later calls to the other
        /// overloads.
        /// </summary>
        public IQueryItem CreateQueryItem(ICoreObjectList<IFilterConstraint> fixedConstraints, IEnumerable<IFilterSort> filterSorts, bool distinct)
        {
            _distinct = distinct;                        
            return CreateQueryItem(fixedConstraints, filterSorts);
        }

        /// <summary>
        /// Uses empty constraint and sort lists and the current _distinct, which is false unless an
        /// earlier three-argument call set it.
        /// </summary>
        public IQueryItem CreateQueryItem()
        {                       
            return CreateQueryItem(new CoreObjectList<IFilterConstraint>(), new CoreObjectList<IFilterSort>());
        }

        /// <summary>
        /// A fresh join is generated from the current columns on every call. Its QueryJoin decides
        /// the clause kind: join clauses when present, plain clauses when null. Each
        /// createQueryItem overload throws if given the other kind.
        /// </summary>
        public IQueryItem CreateQueryItem(ICoreObjectList<IFilterConstraint> fixedConstraints, IEnumerable<IFilterSort> filterSorts)
        {
            GeneratedJoin generatedJoin = GenerateJoin();

            IQueryItem item = null;

            if (generatedJoin.QueryJoin != null)
            {
                Meldanix.Data.Legacy.WorkViewCaseSensitiveJoinWhereClause joinWhereClause = _queryItemService.GenerateJoinWhereClause(_session, fixedConstraints, generatedJoin.QueryJoin);

                Meldanix.Data.Legacy.JoinOrderClause joinOrderClause = _queryItemService.GenerateJoinOrderClause(_session, filterSorts, generatedJoin.QueryJoin);

                item = createQueryItem(joinWhereClause, joinOrderClause, generatedJoin);
            }
            else
            {
                Meldanix.Data.Legacy.WorkViewCaseSensitiveWhereClause whereClause = _queryItemService.GenerateWhereClause(_session, fixedConstraints);
                Meldanix.Data.Legacy.OrderClause orderClause = _queryItemService.GenerateOrderClause(_session, filterSorts);

                item = createQueryItem(whereClause, orderClause , generatedJoin);
            }
            return item;
        }

        private IQueryItem createQueryItem(Meldanix.Data.Legacy.WorkViewCaseSensitiveWhereClause whereClause, 
                                          Meldanix.Data.Legacy.OrderClause orderClause,
                                          GeneratedJoin generatedJoin)
        {
            if (generatedJoin.QueryJoin != null)
                throw new Exception("The query has a Join statement and must use a JoinWhereClause.");

            // External tables need a key column with alias "_1". The first attribute in class
            // order with IndexType > 0 supplies its external column name; for example, "CUSTNO"
            // becomes the column "0-CUSTNO". With no such attribute, it throws.
            if (_wvClass.IsAnyFlagSet(ClassFlags.ExternalTable))
            {
                // for external class, the "ID" column is the unique constraint index column
                if (!_cols.Exists((ColumnDefinition match) => { return match.Alias == "_1"; }))
                {
                    // just use the first index column
                    string colName = "";
                    foreach (IAttribute attr in _wvClass.Attributes)
                    {
                        if (attr.IndexType > 0)
                        {
                            colName = attr.ExtColumnName;
                            break;
                        }
                    }
                    if (colName.Length == 0)
                        throw new Exception("External table PRIMARY KEY not configured");
                    _cols.Add(new Meldanix.Data.ColumnDefinition("0-" + colName, Meldanix.Data.DataType.Integer, 0, "_1"));
                }
            }
            else
            {
                // Distinct queries get no key columns. Otherwise "objectid" becomes "_1", and
                // linked external classes with a unique index attribute also get that attribute's
                // column under its own alias.
                if (!_distinct)
                {
                    addIntegerColumnIfNotThere(_cols, "objectid", "_1");
                    // Add primary key for linked external classes
                    if (_wvClass.IsLinkedExternal && _wvClass.UniqueIndexAttribute != null)
                        addIntegerColumnIfNotThere(_cols, _wvClass.UniqueIndexAttribute.ColumnName, _wvClass.UniqueIndexAttribute.Alias);
                }
            }
            // The table name drops the first four characters of the main table's name, and Columns
            // is read after the key columns were added, so they are included; only this overload
            // passes _cols to the service.
            Meldanix.Data.TableDefinition table = new Meldanix.Data.TableDefinition(this.QueryMainTable.JoinTable.TableName.Substring(4), Columns);
            return _queryItemService.CreateQueryItem(generatedJoin, this.QueryMainTable, table, whereClause, orderClause, _columnDataAddresses, _cols);
        }

        /// <summary>
        /// The check is by column name, not alias, so a column already named like colName is kept
        /// as is and repeated calls add nothing.
        /// </summary>
        private void addIntegerColumnIfNotThere(List<Meldanix.Data.ColumnDefinition> cols, string colName, string alias)
        {
            if (!_cols.Exists((ColumnDefinition c) => { return c.ColumnName == colName; }))
            {
                _cols.Add(new Meldanix.Data.ColumnDefinition(colName, Meldanix.Data.DataType.Integer, 0, alias));
            }
        }

        /// <summary>
        /// The join was generated before this runs. That is why "objectid" is added both to _cols
        /// and directly to the base node's join select list under alias "_1", each only when
        /// missing and the query is not distinct.
        /// </summary>
        private IQueryItem createQueryItem(Meldanix.Data.Legacy.WorkViewCaseSensitiveJoinWhereClause joinWhereClause, 
                                           Meldanix.Data.Legacy.JoinOrderClause joinOrderClause,
                                           GeneratedJoin generatedJoin)
        {
            if (generatedJoin.QueryJoin == null)
                throw new Exception("The query does not have a Join statement and must use a WhereClause.");

            if (!_cols.Exists((ColumnDefinition match) => { return match.ColumnName == "objectid"; }) && !_distinct)
            {
                _cols.Add(new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Integer, 0, "_1"));
            }
            if (!_baseNode.wvQueryJoin.SelectColumns.Exists((KeyValuePair<string, IQueryJoinColumn> match) => { return match.Key == "_1"; }) && !_distinct)
            {
                _baseNode.wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(_baseNode.QueryTable, "objectid"), "_1");
            }
            Meldanix.Data.TableDefinition table = new Meldanix.Data.TableDefinition(this.QueryMainTable.JoinTable.TableName.Substring(4), Columns);
            return _queryItemService.CreateQueryItem(generatedJoin, QueryMainTable, table, joinWhereClause, joinOrderClause, _columnDataAddresses);
        }

        /// <summary>
        /// Passes the current _cols and a new empty GeneratedJoin to the base node and returns
        /// whatever the base node produces.
        /// </summary>
        public GeneratedJoin GenerateJoin()
        {
            GeneratedJoin generatedJoin = new GeneratedJoin();
            return _baseNode.GenerateJoin(_cols, null, generatedJoin);
        }

        #endregion
        private void addAddress(IDataAddress address, bool fixedConstraint)
        {
            addAddress(address.DataAddress, fixedConstraint);
        }

        private void addAddress(string address, bool fixedConstraint)
        {
            // The rewrite happens before anything is recorded, so both _columnDataAddresses and
            // the node tree see "99".
            if (address == "97")  // Special case for workflow queue
            {
                address = "99"; 
            }
            _columnDataAddresses.Add(address);
            if (string.IsNullOrEmpty(_defaultSortDataAddress))  // default sort
                _defaultSortDataAddress = address;

            // Splits a dotted address into numeric segments, e.g. "12.5" becomes a queue of 12
            // then 5, which the base node consumes in order; any non-numeric segment throws
            // FormatException.
            Queue<long> splitAddress = new Queue<long>();
            foreach (string item in address.Split('.'))
                splitAddress.Enqueue(Convert.ToInt64(item));

            // True for display columns and false for constraint and sort addresses.
            bool overrideViewFlag = !fixedConstraint;

            /* if we're adding a editor/reader column, we want to make sure that attribute has view rights, 
             * so we need to pass a flag to make sure that we add it (otherwise it will look as if it's hidden to the user) */

            _baseNode.Add(_session, splitAddress, string.Empty, overrideViewFlag);
        }
    }
    /// <summary>
    /// Result of the base node's join generation; a null QueryJoin means the query needs no join
    /// and uses plain where and order clauses.
    /// </summary>
    internal class GeneratedJoin
    {
        public IQueryJoin QueryJoin;
        public Dictionary<string, List<long>> MapOfEditorViewRelatedOdbcExternalAttributeIds = new Dictionary<string, List<long>>();
    }
}
