/*
 * Produces SQL that matches work items to a user by comparing a keyword value on each item with
 * that user's name. The constructor resolves the assignee's name from cached user info, loads the
 * keyword type, and encrypts the name when the keyword type is encrypted. GetFromClause left-joins
 * the keyword tables that can hold the value, and GetWhereClause tests each of those tables
 * against the name with OR. The select and group-by methods emit the same tables' value columns
 * from a list built lazily. The tables used depend on the keyword's data type and on each keyword
 * record type that contains it, so all three clause builders repeat the same lookups and must stay
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Holds the assignee's user name, encrypted when needed, and the keyword type. All joins use
    /// the main table alias and the item ID column from the strategy's MainTableInfo.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kw", Justification = "Not misspelled")]
    internal class MatchKWToUserNameQueueQueryElement : CustomQueryElementBase,
        IEquatable<MatchKWToUserNameQueueQueryElement>
    {
        private readonly ISession _session;
        /// <summary>
        /// Stays empty unless the list type names an assignee. The where clause compares against
        /// this exact string, and encryption is skipped while it is empty.
        /// </summary>
        private readonly string _userName = string.Empty;
        private readonly QueueQuerySettings _settings;
        private readonly KeywordType _keywordType;
        private readonly WorkflowMainTableInfo _mainTableInfo;
        /// <summary>
        /// Built on first use by GetSelectColumnList and then reused, so column indexes stay stable
        /// between the count call and the column calls.
        /// </summary>
        private List<string> _selectColumnList;

        /// <summary>
        /// Throws ArgumentException for an Unassigned list or for an assignee ID not found in the
        /// cached user info. Throws InvalidOperationException when the keyword type ID does not
        /// resolve.
        /// </summary>
        public MatchKWToUserNameQueueQueryElement(
            ISession session,
            IQueueQueryStrategy strategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));
            _session = session;
            _settings = strategy.Settings;
            _mainTableInfo = strategy.MainTableInfo;

            // Not supported
            if (Options.ListType == QueueQueryListType.Unassigned)
            {
                throw new ArgumentException("Unassigned items view invalid for match keyword to user name Load Balancing");
            }

            // A None list needs no user name, so the lookup is skipped and _userName stays empty.
            if (Options.ListType != QueueQueryListType.None)
            {
                // Get the user name
                var cachedUserInfo = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName);
                // Looks up AssigneeID in the cached user info for this session's data source.
                var userInfo = cachedUserInfo.Find(Options.AssigneeID);

                if (userInfo == null)
                {
                    throw new ArgumentException($"Invalid user ID {Options.AssigneeID}");
                }

                _userName = userInfo.Name;
            }

            _keywordType = KeywordType.FromID(_session.DataSourceName, strategy.MatchKeywordToUserNameKeywordTypeID);
            if (_keywordType == null)
            {
                throw new InvalidOperationException("Invalid Match Keyword to User Name Keyword Type");
            }

            // Encrypt if an encrypted keyword
            if (_keywordType.IsEncrypted && !StringUtils.IsNullOrEmpty(_userName))
            {
                // Builds a keyword of this type only so the name can be read back in encrypted
                // form. The parameter then has the same form as the stored encrypted values.
                var keyword = KeywordType.CreateKeyword(_session, _keywordType);
                keyword.SetNormalizedString(_userName);
                _userName = keyword.GetValue<string>(KeywordEncryption.OnBaseEncrypted);
            }
        }

        protected QueueQuerySettings Options
        {
            get { return _settings; }
        }

        protected WorkflowMainTableInfo MainTableInfo
        {
            get { return _mainTableInfo; }
        }

        /// <summary>
        /// The element has no table name of its own. Its tables are written as joins in
        /// GetFromClause.
        /// </summary>
        public override string TableName => string.Empty;

        public override bool JoinToPrimary
        {
            // Both the Owner filter and the retrieved assignment columns refer to keyword tables
            // that must be joined to the main table.
            get { return Options.ListType == QueueQueryListType.Owner ||
                         Options.RetrieveAssignments; }     
        }


        public override long SelectColumnCount
        {
            // Zero when RetrieveAssignments is off, because the column list is then empty.
            get { return GetSelectColumnList().Count; }
        }

        public override object Clone()
        {
            // Shallow copy: the clone shares the cached select column list and every other field
            // with the original.
            return MemberwiseClone() as MatchKWToUserNameQueueQueryElement;
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState,
                                                   QueryClauseDescription desc,
                                                   long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);
            return GetSelectOrGroupByClause(queryState, desc, index, true);
        }

        public override bool GetGroupByClauseColumn(QueryGeneratorState queryState,
                                                    QueryClauseDescription desc,
                                                    long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);
            return GetSelectOrGroupByClause(queryState, desc, index, false);
        }

        public override bool GetFromClause(QueryGeneratorState queryState,
                                           QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            bool query = false;

            // Joins are written only when the where clause or the select clause will refer to
            // these tables.
            if (Options.ListType == QueueQueryListType.Owner ||
                Options.RetrieveAssignments)
            {
                // String and Memo keywords are reached through the keyxitem link table and then
                // keytable, which holds the value. For keyword type ID 12 this joins
                // dranerel.keyxitem12 and then dranerel.keytable12.
                if (_keywordType.DataType == KeywordDataType.String ||
                    _keywordType.DataType == KeywordDataType.Memo)
                {
                    queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.keyxitem{0} ON ({1}.{2} = dranerel.keyxitem{0}.itemnum) ",
                            _keywordType.ID, // 0
                            MainTableInfo.TableAlias, // 1
                            MainTableInfo.ItemIdColumnName); // 2
                    queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.keytable{0} ON (dranerel.keyxitem{0}.keywordnum = dranerel.keytable{0}.keywordnum)",
                            _keywordType.ID); // 0
                    query = true;
                }
                else if (_keywordType.DataType == KeywordDataType.SingleTableString ||
                         _keywordType.DataType == KeywordDataType.SingleTableMemo)
                {
                    // Single-table types keep the value in one keyitem table, so one join is
                    // enough. Other data types add no join at this point.
                    queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.keyitem{0} ON ({1}.{2} = dranerel.keyitem{0}.itemnum)",
                            _keywordType.ID,
                            MainTableInfo.TableAlias,
                            MainTableInfo.ItemIdColumnName);
                    query = true;
                }

                // Also joins the data table of each keyword record type that includes this keyword
                // type: Group record types join keygroupdata and Database record types join
                // keyrecorddata, with the table named by the record type ID.
                var keywordRecordTypes = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName);
                foreach (var kwr in keywordRecordTypes)
                {
                    var keywordType = kwr.KeywordTypes.Find(_keywordType.ID);
                    if (keywordType != null)
                    {
                        var id = kwr.ID;
                        if (kwr.Type == KeywordStorageType.Group)
                        {
                            // The leading space separates this join from the text before it, which
                            // in the single-table case ends without a space.
                            queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.keygroupdata{0} ON ({1}.{2} = dranerel.keygroupdata{0}.itemnum)",
                            id, MainTableInfo.TableAlias, MainTableInfo.ItemIdColumnName);
                            query = true;
                        }
                        else if (kwr.Type == KeywordStorageType.Database)
                        {
                            queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.keyrecorddata{0} ON ({1}.{2} = dranerel.keyrecorddata{0}.itemnum)",
                            id, MainTableInfo.TableAlias, MainTableInfo.ItemIdColumnName);
                            query = true;
                        }
                    }
                }
            }

            // False when no join was written, including when the list type is not Owner and
            // RetrieveAssignments is off.
            return query;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState,
                                            QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            bool sqlAdded = false;

            // Only the Owner list adds a filter. Other list types add nothing and return false.
            if (Options.ListType == QueueQueryListType.Owner)
            {
                if (_keywordType.DataType == KeywordDataType.String ||
                    _keywordType.DataType == KeywordDataType.Memo)
                {
                    // Opens a parenthesis that the OR terms below extend and that the append after
                    // the loop closes.
                    queryState.Builder.AppendFormat("(dranerel.keytable{0}.keyvaluechar = ?",
                        _keywordType.ID); // 0
                    // The name is passed as an AnsiString parameter, already encrypted when the
                    // keyword type is encrypted.
                    queryState.AddParameter(DataType.AnsiString, _userName);
                    sqlAdded = true;
                }
                else if (_keywordType.DataType == KeywordDataType.SingleTableString ||
                         _keywordType.DataType == KeywordDataType.SingleTableMemo)
                {
                    queryState.Builder.AppendFormat("(dranerel.keyitem{0}.keyvaluechar = ?",
                            _keywordType.ID);
                    queryState.AddParameter(DataType.AnsiString, _userName);
                    sqlAdded = true;
                }
                else
                {
                    // Any other data type stops the Owner filter with
                    // InvalidConfigurationException before any OR terms are written.
                    throw new InvalidConfigurationException(
                        string.Format("Key Type {0} '{1}' Data Type '{2}' is Invalid for Match Keyword to User Name",
                        _keywordType.ID, _keywordType.Name, _keywordType.DataType));
                }

                var keywordRecordTypes = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName);
                foreach (var kwr in keywordRecordTypes)
                {
                    var keywordType = kwr.KeywordTypes.Find(_keywordType.ID);
                    if (keywordType != null)
                    {
                        var id = kwr.ID;
                        if (kwr.Type == KeywordStorageType.Group)
                        {
                            // Each matching record type adds an OR test on its kg column, with one
                            // more name parameter per term. Record type 3 and keyword type 12 give
                            // " OR dranerel.keygroupdata3.kg12 = ?".
                            queryState.Builder.AppendFormat(" OR dranerel.keygroupdata{0}.kg{1} = ?",
                                id, _keywordType.ID);
                            queryState.AddParameter(DataType.AnsiString, _userName);
                            sqlAdded = true;
                        }
                        else if (kwr.Type == KeywordStorageType.Database)
                        {
                            queryState.Builder.AppendFormat(" OR dranerel.keyrecorddata{0}.kg{1} = ?",
                                id, _keywordType.ID);
                            queryState.AddParameter(DataType.AnsiString, _userName);
                            sqlAdded = true;
                        }
                    }
                }

                // Closes the group, so the OR terms stay together when this text is combined with
                // other where text.
                queryState.Builder.Append(")");
            }

            return sqlAdded;
        }

        /// <summary>
        /// Gets the list of columns added to the select clause.
        /// </summary>
        private List<string> GetSelectColumnList()
        {
            // Computed once. SelectColumnCount and the column lookups by index read this same
            // list.
            if (_selectColumnList == null)
            {
                var columnList = new List<string>();

                // With RetrieveAssignments off the list stays empty.
                if (this.Options.RetrieveAssignments)
                {
                    // Standard column
                    if (_keywordType.DataType == KeywordDataType.String ||
                        _keywordType.DataType == KeywordDataType.Memo)
                    {
                        // Order matters: the standard column comes first, then the record-type
                        // columns in enumeration order, and the wflba{index} alias follows each
                        // position.
                        columnList.Add(string.Format("dranerel.keytable{0}.keyvaluechar",
                            this._keywordType.ID.ToString())); // 0
                    }
                    else if (_keywordType.DataType == KeywordDataType.SingleTableString ||
                        _keywordType.DataType == KeywordDataType.SingleTableMemo)
                    {
                        columnList.Add(string.Format("dranerel.keyitem{0}.keyvaluechar",
                            this._keywordType.ID.ToString())); // 0
                    }

                    // Grouped column
                    var keywordRecordTypes = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName);
                    // Walks the same record types as GetFromClause, so each column has a matching
                    // join.
                    foreach (var kwr in keywordRecordTypes)
                    {
                        var keywordType = kwr.KeywordTypes.Find(this._keywordType.ID);
                        if (keywordType != null)
                        {
                            var id = kwr.ID;
                            if (kwr.Type == KeywordStorageType.Group)
                            {
                                columnList.Add(string.Format("dranerel.keygroupdata{0}.kg{1}",
                                    id.ToString(), // 0
                                    this._keywordType.ID.ToString())); // 1
                            }
                            else if (kwr.Type == KeywordStorageType.Database)
                            {
                                columnList.Add(string.Format("dranerel.keyrecorddata{0}.kg{1}",
                                    id.ToString(), // 0
                                    this._keywordType.ID.ToString())); // 1
                            }
                        }
                    }
                }

                _selectColumnList = columnList;
            }

            return _selectColumnList;
        }

        /// <summary>
        /// Gets the clause with or without the as alias.
        /// </summary>
        private bool GetSelectOrGroupByClause(QueryGeneratorState queryState,
            QueryClauseDescription desc, long index, bool includeAlias)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);
            var columnList = GetSelectColumnList();
            // The index must be below SelectColumnCount. For example, index 1 might yield
            // "dranerel.keygroupdata3.kg12".
            queryState.Builder.Append(columnList[OnBaseUtility.ConvertToInt32(index)]);

            if (includeAlias)
            {
                // Aliases follow position: index 0 gives " as wflba0".
                queryState.Builder.AppendFormat(" as wflba{0}", index);
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Combines the settings, the user name and the keyword type, each multiplied by a
            // different power of 29.
            return Options.GetHashCode() ^
                    _userName.GetHashCode() * 29 ^
                    _keywordType.GetHashCode() * 29 * 29;
        }

        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);
            return Equals<MatchKWToUserNameQueueQueryElement>(obj, this);
        }

        public bool Equals(MatchKWToUserNameQueueQueryElement other)
        {
            Guard.DoNotVerify(other);

            // User names compare without regard to case, using the current culture.
            return Options.Equals(other.Options) &&
                   string.Equals(_userName, other._userName, StringComparison.CurrentCultureIgnoreCase) &&
                   _keywordType.Equals(other._keywordType);
        }
    }
}
