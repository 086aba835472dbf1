using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for requesting form packets pending sets (dranerel.prfpendingsetxitem) when querying documents.
    /// </summary>
    public class FormPacketsPendingSetDocumentQueryElement : CustomQueryElementBase
    {
        #region public
        /// <summary>
        /// Constructs the FormPacketsPendingSetDocumentQueryElement with the supplied <see cref="mpiNumber">MPI number</see>.
        /// </summary>
        /// <param name="mpiNumber">Required. The MPI number.</param>
        public FormPacketsPendingSetDocumentQueryElement(String mpiNumber)
        {
            // An empty number is rejected here, so the where clause always has a value to compare.
            Common.Guard.StringIsNotNullOrEmpty(mpiNumber, "mpiNumber");
            _mpiNumber = mpiNumber;
        }
        #endregion
        public override bool JoinToPrimary
        {
            get { return true; }
        }

        public override long SelectColumnCount
        {
            get { return 1; }
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            switch (index)
            {
                case 0:
                    queryState.Builder.AppendFormat("{0}.prfpendingsetnum", Alias);   
                    break;
            }
            return true;
        }

        /// <summary>
        /// Gets the order by clause.  Used to gather string representation of an order by clause.
        /// </summary>
        /// <param name="queryState">Required. The runtime state of the query generator.</param>
        /// <returns><c>true</c> if the tokens were successfully added; otherwise, <see langword="false" />.</returns>
        public override bool GetOrderByClause(QueryGeneratorState queryState)
        {
            // Rows are grouped by packet name and then by pending set, with items in sequence
            // order inside each set. The pkt and ps aliases come from the extra joins in
            // GetFromClause.
            queryState.Builder.AppendFormat(" ORDER BY {0}.prfpacketname, {1}.prfpendingsetnum, {1}.seqnum", PrfPacketAlias, Alias);
            return true;
        }
    
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "dranerel.prfpendingsetxitem";}
        }

        public string PrfPendingSetTableName
        {
            get { return "dranerel.prfpendingset"; }
        }

        public string PrfPacketTableName
        {
            get { return "dranerel.prfpacket"; }
        }

        public string PrfPacketAlias
        {
            get { return "pkt"; }
        }

        public override string Alias
        {
            get { return "psxi"; }
        }

        public string PrfPendingSetAlias
        {
            get { return "ps"; }
        }
        
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                // All three joins are inner joins, so only documents in a pending set with an
                // existing set row and packet row are returned.
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum) " +
                    "INNER JOIN {3} {4} ON {1}.prfpendingsetnum = {4}.prfpendingsetnum " +
                    "INNER JOIN {5} {6} ON ({1}.prfpacketnum = {6}.prfpacketnum)", 
                    TableName, Alias, PrimaryElement.Alias, PrfPendingSetTableName,
                    PrfPendingSetAlias, PrfPacketTableName, PrfPacketAlias);    
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // The MRN is inlined as a string literal. Doubling each single quote keeps it a single
            // literal; for example, O'Neil becomes 'O''Neil'. Only the status values 2 and 1 are
            // matched.
            queryState.Builder.AppendFormat("{0}.prfmedrecnumber = '{1}' AND ({0}.status = {2} OR {0}.status = {3})", 
                PrfPendingSetAlias, _mpiNumber.Replace("'", "''"), 2L, 1L);
            return true;
        }

        /// <summary>
        /// Gets the index within the sort clause that is represented by the specified DisplayToken.
        /// </summary>
        /// <param name="item">The Meldanix.DisplayItem.</param>
        /// <returns>The index. 0 = Not found.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            long retVal = 0L;
            switch (item.TokenValue)
            {
                case DisplayItemAttribute.PendingSetID:
                    retVal = 1;
                    break;
            }
            return retVal;
        }

        public override int GetHashCode()
        {
            return TableName.GetHashCode() ^ (Alias.GetHashCode() * 29);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Object.ReferenceEquals(obj, this);
        }
        
        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="Object"/>.</returns>
        public override object Clone()
        {
            return MemberwiseClone() as FormPacketsPendingSetDocumentQueryElement;
        }
        #endregion
        
        #region Private Members
        private String _mpiNumber;
        #endregion
    }
}
