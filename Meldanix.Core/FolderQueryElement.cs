/*
 * Supplies the folder table to a document query: its name and alias, each column by index for the
 * select list, column indexes for sortable folder attributes, and the from and where text. Filters
 * come from properties set before generation: folder types, an exact start and end date pair, and
 * an optional join through the user's group folder type rights. A folder status test always
 * follows them. The table structure is loaded once by the static constructor and shared by every
 * instance; the select members throw when it is null.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Security.Policy;

using Meldanix;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;


using Db = Meldanix.Data;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Impersonation;

namespace Meldanix.Core
{
    #region FolderQueryElement

    /// <summary>
    /// A helper query element for Document queries that returns Folder information
    /// </summary>
    internal class FolderQueryElement : QueryElementBase
    {
        #region private

        private static Db.TableDefinition _tableDef;

        private Session _session;
        private List<IKeywordTypeContainer> _folderTypes;
        private KeywordTypeList _keywordTypes;
        private bool _applyUserGroupFolderTypePrivileges;
        private DateTime? _startDate;
        private DateTime? _endDate;

        #endregion

        public FolderQueryElement()
        {
        }

        public override string CountColumn
        {
            get
            {
                return "foldernum";
            }
        }

        public override string Alias
        {
            get
            {
                return "ft";
            }
        }

        public override string TableName
        {
            get
            {
                return "dranerel.folder";
            }
        }

        public override bool JoinToPrimary
        {
            get
            {
                return true;
            }
        }

        public override long SelectColumnCount
        {
            get
            {
                if(_tableDef == null)
                {
                    throw new System.InvalidOperationException("Unable to determine structure of folder table");
                }
                return _tableDef.Columns.Length;
            }
        }
	    /// <summary>
	    /// index runs from 0 to SelectColumnCount - 1, and any value outside that range throws from
	    /// the array. Each call appends ft. followed by that column's name.
	    /// </summary>
	    public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (_tableDef == null)
            {
                throw new System.InvalidOperationException("Unable to determine structure of folder table");
            }
            queryState.Builder.AppendFormat("{0}.{1}", Alias, _tableDef.Columns[index].ColumnName);
            return true;
        }

        /// <summary>
        /// Returns 0 for a null item, any non-attribute token, and any attribute other than number,
        /// name, date modified and managed status. For those four it returns whatever
        /// getColumnIndex gives for the matching column.
        /// </summary>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (item == null)
                return 0;

            switch (item.Type)
            {
                case DisplayItemTokenType.Attribute:
                    long result = 0;
                    DisplayItemAttribute attr = item.TokenValue;
                    switch (attr)
                    {
                        case DisplayItemAttribute.Number:
                            result = getColumnIndex(_tableDef, "foldernum");
                            break;
                        case DisplayItemAttribute.Name:
                            result = getColumnIndex(_tableDef, "foldername");
                            break;
                        case DisplayItemAttribute.DateModified:
                            result = getColumnIndex(_tableDef, "datemodified");
                            break;
                        case DisplayItemAttribute.ManagedStatus:
                            result = getColumnIndex(_tableDef, "managedstatus");
                            break;
                    }
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// The user group tables come first, each followed by a comma, so the folder table always
        /// ends the from list. They are added only when both aliases can still be added.
        /// </summary>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (this.ApplyUserGroupFolderTypePrivileges)
            {
                if (queryState.CanAddAlias("ug") && queryState.CanAddAlias("ugft"))
                {
                    queryState.Builder.Append("dranerel.userxusergroup ug, dranerel.usergfoldertype ugft, ");
                }
            }
            queryState.Builder.Append("dranerel.folder ft");

            return true;
        }

        /// <summary>
        /// Parts are joined with and in a fixed order: folder type list, date pair, user group
        /// rights, then the status test. The status test is always present, so this method always
        /// returns true.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            bool needAnd = false;
            if (_folderTypes != null && _folderTypes.Count > 0)
            {
                // numFolderTypes is the last index, and or is written after every entry before it.
                // Example: types 3 and 8 give (ft.foldertypenum = ? or ft.foldertypenum = ?) with
                // parameters 3 and 8.
                long numFolderTypes = this._folderTypes.Count - 1;
                long idx = 0;

                queryState.Builder.Append("(");
                // Each entry must be a FolderType; the foreach cast throws InvalidCastException
                // for any other container.
                foreach (FolderType dt in _folderTypes)
                {
                    queryState.Builder.Append("ft.foldertypenum ").Append("= ?");
                    queryState.AddParameter(DataType.Integer, dt.ID);
                    if (idx < numFolderTypes)
                    {
                        queryState.Builder.Append(" or ");
                    }
                    ++idx;
                }
                queryState.Builder.Append(")");
                needAnd = true;
            }
            // The date test is added only when both dates are set; one alone is ignored. It
            // matches stored start and end dates exactly rather than testing a span.
            if (_startDate.HasValue == true && _endDate.HasValue == true)
            {
                if (needAnd)
                {
                    queryState.Builder.Append(" and ");
                }
                DatabaseProperties props = OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName);
                // The time of day is dropped: the start becomes 00:00:00 and the end 23:59:59 of
                // its day. Both are written as literals formatted for the session's data source
                // rather than as parameters, so Session must be set.
                DateTime startDate = new DateTime(_startDate.Value.Year, _startDate.Value.Month, _startDate.Value.Day, 0, 0, 0, 0);
                DateTime endDate = new DateTime(_endDate.Value.Year, _endDate.Value.Month, _endDate.Value.Day, 23, 59, 59, 00);
                queryState.Builder.AppendFormat("((ft.startdate = {0})", DBUtils.GetSQLValue(props, startDate));
                queryState.Builder.Append(" and ");
                queryState.Builder.AppendFormat("(ft.enddate = {0}))", DBUtils.GetSQLValue(props, endDate));

                needAnd = true;
            }

            // Needs a Session with a User. The user's ID is bound as the single parameter, and the
            // join ties the user's groups to the folder types those groups hold.
            if (this.ApplyUserGroupFolderTypePrivileges)
            {
                if (needAnd)
                {
                    queryState.Builder.Append(" and ");
                }
                queryState.Builder.Append(" ug.usernum = ? and ug.usergroupnum = ugft.usergroupnum and ugft.foldertypenum = ft.foldertypenum");
                queryState.AddParameter(DataType.Integer, _session.User.ID);
                needAnd = true;
            }

            if(needAnd)
            {
                queryState.Builder.Append(" and ");
            }

            queryState.Builder.Append("(ft.status + 0 = 0)");

            return true;
        }

        /// <summary>
        /// Copies both lists into new ones so list edits on either element stay apart; Session and
        /// the list entries themselves remain shared.
        /// </summary>
        public override object Clone()
        {
	        var clone = MemberwiseClone() as FolderQueryElement;
            // A folder type or keyword type list that is null stays null in the clone.
            if (_folderTypes != null)
            {
                clone._folderTypes = new List<IKeywordTypeContainer>();
                clone._folderTypes.AddRange(_folderTypes);
            }
            if (_keywordTypes != null)
            {
                clone._keywordTypes = new KeywordTypeList();
                clone._keywordTypes.AddRange(_keywordTypes);
            }
            clone._applyUserGroupFolderTypePrivileges = _applyUserGroupFolderTypePrivileges;
            clone._startDate = _startDate;
            clone._endDate = _endDate;
            return clone;
        }

        #region accessors
        internal Session Session
        {
            get
            {
                return this._session;
            }
            set
            {
                this._session = value;
            }
        }

        internal List<IKeywordTypeContainer> FolderTypeList
        {
            get
            {
                return _folderTypes;
            }
            set
            {
                _folderTypes = value;
            }
        }

        internal KeywordTypeList KeywordTypeList
        {
            get
            {
                return _keywordTypes;
            }
            set
            {
                _keywordTypes = value;
            }
        }

        internal bool ApplyUserGroupFolderTypePrivileges
        {
            get
            {
                return this._applyUserGroupFolderTypePrivileges;
            }
            set
            {
                this._applyUserGroupFolderTypePrivileges = value;
            }
        }

        internal DateTime? StartDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                this._startDate = value;
            }
        }

        internal DateTime? EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                this._endDate = value;
            }
        }
        #endregion

        /// <summary>
        /// Fills the shared static table definition before the type is first used. If the result is
        /// null, SelectColumnCount and GetSelectClauseColumn throw InvalidOperationException.
        /// </summary>
        static FolderQueryElement()
        {
           _tableDef = TableDefinitionManager.GetTableDefinition<FenteLor.folder>(false);
        }
    }
    #endregion
}
