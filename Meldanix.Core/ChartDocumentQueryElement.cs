namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for requesting chart documents (dranerel.chartxitemdata) when querying documents.
    /// </summary>
    public class ChartDocumentQueryElement : CustomQueryElementBase
    {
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
                    queryState.Builder.AppendFormat("{0}.chtnum", Alias);   
                    break;
            }
            return true;
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "dranerel.chartxitemdata";}
        }

        public override string Alias
        {
            get { return "chx"; }
        }


        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                // The outer join keeps documents that have no chart link, with a null chtnum.
                queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum) ", TableName, Alias, PrimaryElement.Alias);    
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        /// <summary>
        /// Gets the index within the sort clause that is represented by the specified DisplayToken.
        /// </summary>
        /// <param name="item">The Meldanix.DisplayItem.</param>
        /// <returns>The index. 0 = Not found.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            long retVal = 0;
            switch (item.TokenValue)
            {
                case DisplayItemAttribute.ChartID:
                    retVal = 1;
                    break;
            }
            return retVal;
        }

        public override int GetHashCode()
        {
            // The table name and alias are constants, so every instance gets the same hash. Equals
            // still tells instances apart by reference.
            return TableName.GetHashCode() ^ (Alias.GetHashCode() * 29);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return object.ReferenceEquals(obj, this);
        }


        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="Object"/>.</returns>
        public override object Clone()
        {
            return MemberwiseClone() as ChartDocumentQueryElement;
        }
        #endregion
        
    }
}
