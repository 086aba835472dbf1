using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Element for generating Document Maintenance SQL queries
    /// </summary>
    public class DocMaintenanceQueryElement : CustomQueryElementBase
    {
        private Int64 _userID;        
        private readonly DateTime? _startDate;
        private readonly DateTime? _endDate;

        /// <summary>
        /// Constructs a <see cref="DocMaintenanceQueryElement"/>
        /// </summary>
        /// <param name="deletedBy">User who performed the delete</param>
        /// <param name="startDate">Deletion date range start date</param>
        /// <param name="endDate">Deletion date range end date</param>
        public DocMaintenanceQueryElement(Int64 deletedBy, DateTime? startDate, DateTime? endDate) 
        {
            _userID = deletedBy;
            _startDate = startDate;
            _endDate = endDate;
        }

        /// <summary>
        /// User ID of the <see cref="Meldanix.Core.UserInfo"/> to filter on for Doc Maintenance
        /// </summary>
        public Int64 UserID { get; set; }

        /// <summary>
        /// Start date of the date range to filter on
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// End date of the date range to filter on
        /// </summary>
        public DateTime EndDate { get; set; }


        /// <summary>
        /// Override to return True for JoinToPrimary property
        /// </summary>
        public override Boolean JoinToPrimary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Override to return number of columns to select
        /// </summary>
        public override Int64 SelectColumnCount
        {
            // Must match the indexes handled in GetSelectClauseColumn, where 0 is username and 1
            // is datedeleted.
            get { return 2; }
        }

        /// <summary>
        /// Override to fill in SELECT clause
        /// </summary>
        /// <param name="queryState"></param>
        /// <param name="desc"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, Int64 index)
        {
            // An index outside 0..1 appends nothing but still returns true.
            switch (index)
            {
                case 0:
                    queryState.Builder.AppendFormat("{0}.username", Alias);
                    break;
                case 1:
                    queryState.Builder.AppendFormat("{0}.datedeleted", Alias);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Table name where the query object lies
        /// </summary>
        public override string TableName
        {
            get { return "dranerel.trashcan"; }
        }

        /// <summary>
        /// Alias for <see cref="DocMaintenanceQueryElement.TableName"/>
        /// </summary>
        public override string Alias
        {
            get { return "tc"; }
        }

        /// <summary>
        /// Override to build the FROM clause
        /// </summary>
        /// <param name="queryState"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public override Boolean GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // The alias is registered with the query state before the join text uses it.
            queryState.CheckTableAlias(Alias);
            // Without a primary element there is nothing to join on, so no FROM text is written
            // and false is returned.
            if (PrimaryElement != null)
            {
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum)", TableName, Alias, PrimaryElement.Alias);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Override to build the WHERE clause
        /// </summary>
        /// <param name="queryState"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public override Boolean GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // used records whether a condition has already been written, so each later one is
            // prefixed with AND. For example, user 5 plus a start date gives "(tc.usernum = 5) AND
            // tc.datedeleted >= ?".
            Boolean used = false;

            // Only the constructor values are read here. A user ID of zero or less means any user.
            if (_userID > 0)
            {
                queryState.Builder.AppendFormat("(tc.usernum = {0})", _userID);
                used = true;
            }

            // A MinValue start is treated as open, the same as null. The date goes in as a
            // parameter, so parameters must be added in the order their placeholders appear.
            if (_startDate != null && _startDate != DateTime.MinValue)
            {
                if (used)
                {
                    queryState.Builder.AppendFormat(" AND ");
                }
                queryState.Builder.AppendFormat("{0}.datedeleted >= ?", Alias);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, _startDate.Value);
                used = true;
            }
            // A MaxValue end is treated as open, the same as null.
            if (_endDate != null && _endDate != DateTime.MaxValue)
            {
                if (used)
                {
                    queryState.Builder.AppendFormat(" AND ");
                }
                queryState.Builder.AppendFormat("{0}.datedeleted <= ?", Alias);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, _endDate.Value);
                used = true;
            }
            return used;
        }

        /// <summary>
        /// Overrides the GetSortItemColumn method to indicate the column to scort the results by.
        /// </summary>
        /// <param name="item">Instance of <see cref="QueryDisplayItem"/> to add sorting to.</param>
        /// <returns></returns>
        public override Int64 GetSortItemColumn(QueryDisplayItem item)
        {
            // Sort positions here are 1-based: username is 1 and date is 2, following the select
            // column order. 0 means this element does not sort the item.
            if (item.TokenValue == DisplayItemAttribute.DocumentMaintenanceUsername)
            {
                return 1;
            }
            if (item.TokenValue == DisplayItemAttribute.DocumentMaintenanceDate)
            {
                return 2;
            }
            return 0;
        }
  
        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Combines the same three fields that Equals compares, so equal elements hash alike.
            return ((17 * 29 + _userID.GetHashCode()) * 29 + (_startDate == null ? 0 : _startDate.GetHashCode())) * 29 + ( _endDate == null ? 0 : _endDate.GetHashCode());
        }

        /// <inheritdoc />
        public override Boolean Equals(Object obj)
        {
            DocMaintenanceQueryElement other = obj as DocMaintenanceQueryElement;
            return other != null && other._userID == _userID
                && Nullable.Equals(other._startDate, _startDate) && Nullable.Equals(other._endDate, _endDate);
        }

        /// <summary>
        /// Overrides the Clone method
        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            return MemberwiseClone() as DocMaintenanceQueryElement;
        }
    }
}
