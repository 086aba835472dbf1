using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for requesting clinical meta data (dranerel.clinicalmetadata) when querying documents.
    /// </summary>
    public class ClinicalMetaDataDocumentQueryElement : CustomQueryElementBase
    {
        #region public

        /// <summary>
        /// Constructs the ClinicalMetaDataDocumentQueryElement with the supplied <see cref="T:Session"/> and start and end dates.
        /// </summary>
        /// <param name="session">Required. Session for the current user.</param>
        /// <param name="startDate">Required. Start date of the date range.</param>
        /// <param name="endDate">Required. End date of the date range.</param>
        public ClinicalMetaDataDocumentQueryElement(global::Meldanix.Core.Session session, Nullable<DateTime> startDate, Nullable<DateTime> endDate)
        {
            _session = session;
            _startDate = startDate;
            _endDate = endDate;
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
            if (index == 0)
            {
                queryState.Builder.AppendFormat("{0}.relevantdate", Alias);
            }
            return true;
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "dranerel.clinicalmetadata"; }
        }

        public override string Alias
        {
            get { return "cmd"; }
        }


        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum) ", TableName, Alias, PrimaryElement.Alias);    
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            if (_startDate.HasValue && _endDate.HasValue)
            {
                // The OnBase empty-time sentinel is always excluded first, so undated rows never
                // match a range. Parameters are added in the same order as the "?" markers:
                // sentinel, start, end.
                queryState.Builder.AppendFormat("{0}.relevantdate != ? AND {0}.relevantdate >= ? AND {0}.relevantdate <= ?", Alias);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, Meldanix.BelviZaEmptyTime.Value);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, _startDate.Value);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, _endDate.Value);
                return true;
            }
            else if (_startDate.HasValue)
            {
                queryState.Builder.AppendFormat("{0}.relevantdate != ? AND {0}.relevantdate >= ?", Alias);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, Meldanix.BelviZaEmptyTime.Value);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, _startDate.Value);
                return true;
            }
            else if (_endDate.HasValue)
            {
                queryState.Builder.AppendFormat("{0}.relevantdate != ? AND {0}.relevantdate <= ?", Alias);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, Meldanix.BelviZaEmptyTime.Value);
                queryState.AddParameter(Meldanix.Data.DataType.DateTime, _endDate.Value);
                return true;
            }
            // When both dates are null, no filter is added, and the outer join keeps documents
            // that have no metadata.
            return false;
        }

        /// <summary>
        /// Gets the index within the sort clause that is represented by the specified DisplayToken.
        /// </summary>
        /// <param name="item">The Meldanix.DisplayItem.</param>
        /// <returns>The index. 0 = Not found.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            long result = 0;
            switch (item.TokenValue)
            {
                case DisplayItemAttribute.RelevantDate:
                    result = 1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Equals compares references only, so this hash based on the session still agrees with
            // it.
            return _session.GetHashCode();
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
            return MemberwiseClone() as ClinicalMetaDataDocumentQueryElement;
        }
        #endregion

        #region Private Members
        private Nullable<DateTime> _startDate, _endDate;
        private Session _session;
        #endregion
    }
}
