namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for the patient reference tab - this element is to use in 
    /// combination with <see cref="PatientObjectDocumentQueryElement"/> to return documents
    /// which are associated with a patient object but not with the patient chart.
    /// </summary>
    public class ReferenceTabDocumentQueryElement : CustomQueryElementBase
    {
        public override bool JoinToPrimary
        {
            get { return true; }
        }

        public override long SelectColumnCount
        {
            get { return 2; }
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            switch (index)
            {
                case 0:
                    queryState.Builder.AppendFormat("{0}.attacheddate", Alias);    
                    break;
                case 1:
                    // The fixed "cxi" alias must match the literal in GetFromClause, because it
                    // does not go through CheckTableAlias.
                    queryState.Builder.Append("cxi.chtnum");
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
            get { return "dranerel.mpixitemdata"; }
        }

        public override string Alias
        {
            get { return "mpixiddata"; }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                // The inner join requires a patient-object link. The outer join to the chart table
                // keeps unchartered items, which then have a null cxi.chtnum.
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum)", TableName, Alias, PrimaryElement.Alias);
                queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.chartxitemdata cxi on {0}.itemnum = cxi.itemnum",
                    PrimaryElement.Alias);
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
            if (item.TokenValue == DisplayItemAttribute.PatientObjectID)
                return 1;
            if (item.TokenValue == DisplayItemAttribute.ChartID)
                return 2;
            return 0;
        }

        public override int GetHashCode()
        {
            return TableName.GetHashCode() ^ Alias.GetHashCode() * 29;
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
            return MemberwiseClone() as ReferenceTabDocumentQueryElement;
        }
        #endregion
    }
}
