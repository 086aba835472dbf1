using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a custom element for requesting chart documents (dranerel.chartxitemdata) when querying. It also handles Max Med Tab querying.
    /// </summary>
    public class ChartCustomDocumentQueryElement : CustomQueryElementBase
    {
        private long _userID;
        private IEnumerable<long> _chartIDs;
        private bool _includeMedTab;

        public override bool JoinToPrimary
        {
            get { return true; }
        }

        public override long SelectColumnCount
        {
            get
            {
                // The second column, seqnum, belongs to the MedTab settings join, which is emitted
                // only when _includeMedTab is true.
                if (_includeMedTab)
                    return 2;
                return 1;
            }
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            switch (index)
            {
                case 0:
                    queryState.Builder.AppendFormat("{0}.chtnum", Alias);
                    break;
                case 1:
                    // The leading comma is written here for index 1. This assumes the caller does
                    // not add its own separator between columns from the same element.
                    queryState.Builder.AppendFormat(", {0}.seqnum", settingsAlias);
                    break;
                default:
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
            get { return "dranerel.chartxitemdata"; }
        }

        private string settingsTableName
        {
            get { return "dranerel.medusertabsettings"; }
        }

        public override string Alias
        {
            get { return "cht"; }
        }

        private string settingsAlias
        {
            get { return "medtab"; }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            if (PrimaryElement != null)
            {
                // The inner join limits the results to documents attached to a chart.
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum) ", TableName, Alias, PrimaryElement.Alias);
                if (_includeMedTab)
                {
                    // The settings table is joined on item type only. The user filter in
                    // GetWhereClause is what brings this down to one settings row per document.
                    queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.itemtypenum = {2}.itemtypenum)", settingsTableName, settingsAlias, PrimaryElement.Alias);
                }
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // Every chart ID becomes a bound "?" parameter, in the same order as it appears in the
            // SQL. For example, IDs {5, 9} produce "cht.chtnum IN (?, ?)". An empty list produces
            // "IN ()", which is not valid SQL, so at least one ID is needed.
            queryState.Builder.AppendFormat("{0}.chtnum IN (", Alias);
            bool appendComma = false;
            foreach (var chartID in _chartIDs)
            {
                if (!appendComma)
                {
                    queryState.Builder.Append('?');
                    appendComma = true;
                }
                else
                {
                    queryState.Builder.Append(", ?");
                }
                queryState.AddParameter(Meldanix.Data.DataType.Number, chartID);
            }
            queryState.Builder.Append(")");

            if (_includeMedTab)
            {
                queryState.Builder.AppendFormat(" AND {0}.usernum = ?", settingsAlias);
                queryState.AddParameter(Meldanix.Data.DataType.Number, _userID);
            }
            return true;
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
                case DisplayItemAttribute.MaxPriMedTabSequence:
                    retVal = 2;
                    break;
            }
            return retVal;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 29 + _userID.GetHashCode();
            hash = hash * 29 + _includeMedTab.GetHashCode();
            // _chartIDs is read here in order, but Equals compares sorted copies. Two elements can
            // therefore be equal while having different hash codes if their IDs are in a different
            // order.
            foreach (var chartID in _chartIDs)
            {
                hash = hash * 29 + chartID.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            ChartCustomDocumentQueryElement other = obj as ChartCustomDocumentQueryElement;
            var returnValue = true;
            if (other != null)
            {
                returnValue &= other._userID == _userID;
                returnValue &= other._includeMedTab == _includeMedTab;

                // Both ID lists are copied before sorting, so the caller's sequences are never
                // reordered. Comparing the sorted copies makes the order of the IDs irrelevant,
                // though repeated IDs still count.
                List<long> chartIDs = new List<long>(_chartIDs);
                List<long> otherChartIDs = new List<long>(other._chartIDs);
                returnValue &= chartIDs.Count == otherChartIDs.Count;

                if (returnValue)
                {
                    chartIDs.Sort();
                    otherChartIDs.Sort();
                    for (int i = 0; i < chartIDs.Count; i++)
                    {
                        returnValue &= chartIDs[i] == otherChartIDs[i];
                        if (!returnValue)
                        {
                            return false;
                        }
                    }
                }
                return returnValue;
            }
            return false;
        }


        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="Object"/>.</returns>
        public override object Clone()
        {
            ChartCustomDocumentQueryElement element = MemberwiseClone() as ChartCustomDocumentQueryElement;

            element._userID = _userID;
            // The chart ID sequence is shared with the original, not copied.
            element._chartIDs = _chartIDs;
            element._includeMedTab = _includeMedTab;

            return element;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Constructs the ChartCustomDocumentQueryElement with the supplied <see cref="T:Session"/> and chart IDs.
        /// </summary>
        /// <param name="session">Required. Session for the current user.</param>
        /// <param name="chartIDs">Required. The IDs of the charts for which this element should return indexes.</param>
        /// <param name="includeMedTab">Required. Whether the returned indexes should be limited to those in the user's MedTab.</param>
        public ChartCustomDocumentQueryElement(Session session, IEnumerable<long> chartIDs, bool includeMedTab)
        {
            _userID = session.User.ID;
            // The sequence is stored as passed in and enumerated again on every where-clause, hash
            // and equality call.
            _chartIDs = chartIDs;
            _includeMedTab = includeMedTab;
            ContainsDisplayColumn = true;
        }
        #endregion
    }
}
