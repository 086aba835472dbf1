/*
 * Narrows a generated query to items linked to one patient index number in mpixitemdata that have
 * no row in chartxitemdata, so only patient documents not placed on any chart remain. The query
 * generator calls GetFromClause to append the joins against the primary element's alias,
 * GetWhereClause to add the conditions and GetSelectClauseColumn to add the single mpinum column.
 * The patient number is fixed at construction and read by the where clause.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    internal class NonChartPatientDocumentQueryElement : CustomQueryElementBase
    {
        private readonly long _mpiID;

        public NonChartPatientDocumentQueryElement(long mpiID)
        {
            _mpiID = mpiID;
        }

        public override object Clone()
        {
            // MemberwiseClone copies every field shallowly, and the only field declared here is a
            // readonly long.
            return MemberwiseClone() as NonChartPatientDocumentQueryElement;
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
            // Only index 0 writes a column, matching SelectColumnCount of 1; other indexes return
            // true without appending.
            if (index == 0)
            {
                queryState.Builder.Append(string.Concat(Alias, ".mpinum"));
            }
            return true;
        }

        public override string TableName
        {
            get { return "dranerel.mpixitemdata"; }
        }

        public string ChartXItemDataTableName
        {
            get { return "dranerel.chartxitemdata"; }
        }

        public override string Alias
        {
            get { return "mpixid"; }
        }

        public string ChartXItemDataAlias
        {
            get { return "chx"; }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);

            // Without a primary element there is no alias to join on, so nothing is appended and
            // false is returned.
            if (null != PrimaryElement)
            {
                // The left outer join leaves chx columns null for items with no chart row, which
                // the where clause's chx.itemnum IS NULL test relies on.
                queryState.Builder.AppendFormat(
                    "INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum)" +
                    " LEFT OUTER JOIN {3} {4} ON ({2}.itemnum = {4}.itemnum)",
                    TableName, Alias, PrimaryElement.Alias,
                    ChartXItemDataTableName, ChartXItemDataAlias);
                return true;
            }
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // For an ID of 7 this appends (mpixid.mpinum = 7 ) AND mpixid.itemnum IS NOT NULL AND
            // chx.itemnum IS NULL.
            queryState.Builder.AppendFormat("({0}.mpinum = {1} ) " +
                "AND {0}.itemnum IS NOT NULL AND {2}.itemnum IS NULL ", 
                Alias, _mpiID, ChartXItemDataAlias);
            return true;
        }

        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (DisplayItemAttribute.Class == item.TokenValue)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }


        public override int GetHashCode()
        {
            // Multiplication binds first, so the Alias hash is scaled by 29 before the XOR; both
            // names are constant, so every instance gets the same hash.
            return TableName.GetHashCode() ^ Alias.GetHashCode() * 29;
        }

        public override bool Equals(object obj)
        {
            // Two instances are equal only when they are the same object, even if they hold the
            // same patient number.
            return object.ReferenceEquals(obj, this);
        }
    }
}
