namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for requesting patient object data (dranerel.mpixitemdata) when querying patient objects.
    /// </summary>
    public class PatientObjectDataQueryElement : CustomQueryElementBase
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
            if (index == 0)
            {
                queryState.Builder.AppendFormat("{0}.attacheddate", Alias);    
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
                // The outer join keeps items that have no patient-object link, with a null
                // attacheddate.
                queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum)", TableName, Alias, PrimaryElement.Alias);   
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
            long retval = 0;
            switch (item.TokenValue)
            {
                case DisplayItemAttribute.PatientObjectID:
                    retval = 1;
                    break;
            }
            return retval;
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
            return MemberwiseClone() as PatientObjectDataQueryElement;
        }
        #endregion
    }
}
