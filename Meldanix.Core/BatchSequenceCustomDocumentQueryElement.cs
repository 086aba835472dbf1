namespace Meldanix.Core
{
    /// <summary>
    /// Represents a data model query element for requesting batch document sequence numbers
    /// when querying batches.
    /// Note: This class is inherently fragile. If the query generator can't deal with 0-column selects
    /// correctly, the first index will always be null.
    /// </summary>
    public class BatchSequenceCustomDocumentQueryElement : CustomQueryElementBase
    {
        public override bool JoinToPrimary
        {
            get { return true; }
        }

        public override long SelectColumnCount
        {
            // No columns are selected. This element exists only for its join and its ordering.
            get { return 0; }
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            return true;
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "dranerel.batchdocsseq";}
        }

        public override string Alias
        {
            get { return "bds"; }
        }


        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                // Matching on both item and batch ties each document to its sequence row within
                // this batch. The outer join keeps documents that have no sequence row.
                queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum and {1}.batchnum = {2}.batchnum) ", TableName, Alias, PrimaryElement.Alias);
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        public override bool GetOrderByClause(QueryGeneratorState queryState)
        {
            // The primary element's ordering is tried first. Batch sequence order, with itemnum
            // breaking ties, is used only when the primary adds none. The return value is false
            // when the primary supplied the order.
            if (!PrimaryElement.GetOrderByClause(queryState))
            {
                queryState.Builder.AppendFormat(" ORDER BY {0}.seqnum, {1}.itemnum", Alias, PrimaryElement.Alias);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the index within the sort clause that is represented by the specified DisplayToken.
        /// </summary>
        /// <param name="item">The Meldanix.DisplayItem.</param>
        /// <returns>The index. 0 = Not found.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            return 0;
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
            BatchSequenceCustomDocumentQueryElement other = obj as BatchSequenceCustomDocumentQueryElement;
            return other != null && TableName == other.TableName && Alias == other.Alias;
        }


        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="Object"/>.</returns>
        public override object Clone()
        {
            return MemberwiseClone() as BatchSequenceCustomDocumentQueryElement;
        }
        #endregion
    }
}
