using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for requesting patient-only documents (dranerel.mpixitemdata) when querying documents.
    /// </summary>
    public class PatientObjectDocumentQueryElement : CustomQueryElementBase
    {
        private bool _isDisposed;
        private string _dataSourceName;
        private long _masterPatientIndexID;

        /// <summary>
        /// Constructs the PatientObjectDocumentQueryElement with the supplied dataSourceName.
        /// </summary>
        /// <param name="dataSourceName">Required. The name of the current data source.</param>
        /// <param name="masterPatientIndexID">MasterPatientIndexID of the ppatient being rendered.</param>
        public PatientObjectDocumentQueryElement(string dataSourceName, long masterPatientIndexID)
        {
            _dataSourceName = dataSourceName;
            _masterPatientIndexID = masterPatientIndexID;
        }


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
                // The column comes from the derived table "mpionly" built in GetFromClause, not
                // from this element's alias.
                queryState.Builder.Append("mpionly.attacheddate");    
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
            get { return "mpixid"; }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                // The derived table keeps only the items linked to this patient index that have no
                // chart row, so these are patient-only documents. The inner join then limits the
                // primary rows to that set.
                queryState.Builder.AppendFormat("INNER JOIN (SELECT mpixid.itemnum mpixid_itemnum, mpixid.attacheddate FROM (dranerel.mpixitemdata mpixid ");
                queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.chartxitemdata cxi ON mpixid.itemnum = cxi.itemnum)");
                // The ID is written as a number literal, not a bound parameter. Because it is a
                // long, only digits and a sign can appear in the SQL.
                queryState.Builder.AppendFormat("WHERE mpixid.mpinum = {0} AND cxi.itemnum IS NULL) mpionly ON {1}.itemnum = mpionly.mpixid_itemnum", _masterPatientIndexID, PrimaryElement.Alias);
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        #region public
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }
        #endregion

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
            return Object.ReferenceEquals(obj, this);
        }

        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="Object"/>.</returns>
        public override object Clone()
        {
            return MemberwiseClone() as PatientObjectDocumentQueryElement;
        }
        #endregion
    }
}
