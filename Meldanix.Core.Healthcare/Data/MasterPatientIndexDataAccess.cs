/*
 * Looks up master patient index rows in mstrptindex by internal MPINUM, by MPINUMBER, or by
 * MPINUMBER plus HL7ROOT as the assigning authority. The ID lookup returns one object. The number
 * lookups may match many rows, so they wrap each row in a MasterPatientIndex bound to this data
 * source and collect the results into a list.
 */
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class MasterPatientIndexDataAccess : DataAccessBase
    {
        internal MasterPatientIndexDataAccess(string dataSourceName) : base(dataSourceName) { }

        internal MasterPatientIndex GetMasterPatientIndex(long mpiID)
        {
            return _getMasterPatientIndexByMpiID.ExecuteAs<MasterPatientIndex>(NewDataOperation(), mpiID);
        }

        internal MasterPatientIndexList GetMasterPatientIndex(string mpiNumber)
        {
            var mpiList = new MasterPatientIndexList();
            mpiList.AddRange(_getMasterPatientIndexByMpiNumber.ExecuteList(
                NewDataOperation(),
                mpiNumber).Convert(ado => new MasterPatientIndex(DataSourceName, ado.GetDataObject<mstrptindex>())));

            return mpiList;
        }

        internal MasterPatientIndexList GetMasterPatientIndex(string mpiNumber, string assigningAuthority)
        {
            var mpiList = new MasterPatientIndexList();
            // Only an exact empty string picks the blank query, which matches HL7ROOT stored as a
            // single space or NULL. A null assigningAuthority is not string.Empty, so it takes the
            // exact-match branch.
            if (assigningAuthority == string.Empty)
            {
                mpiList.AddRange(_getMasterPatientIndexByMpiNumberAndBlankAssigningAuthority.ExecuteList(
                    NewDataOperation(),
                    mpiNumber).Convert(ado => new MasterPatientIndex(DataSourceName, ado.GetDataObject<mstrptindex>())));
            }
            else
            {
                mpiList.AddRange(_getMasterPatientIndexByMpiNumberAndAssigningAuthority.ExecuteList(
                    NewDataOperation(),
                    mpiNumber, assigningAuthority).Convert(ado => new MasterPatientIndex(DataSourceName, ado.GetDataObject<mstrptindex>())));
            }

            return mpiList;
        }

        private static IQuery _getMasterPatientIndexByMpiID = Select
            .From<mstrptindex>()
            .Where.Column(mstrptindex.Columns.MPINUM)
            .Equals.Value
            .EndQuery;

        private static IQuery _getMasterPatientIndexByMpiNumber = Select
            .From<mstrptindex>()
            .Where.Column(mstrptindex.Columns.MPINUMBER)
            .Equals.Value
            .EndQuery;

        private static IQuery _getMasterPatientIndexByMpiNumberAndAssigningAuthority = Select.From<mstrptindex>().Where.Column(mstrptindex.Columns.MPINUMBER).Equals.Value.And.Column(mstrptindex.Columns.HL7ROOT).Equals
            .Value.EndQuery;

        /// <summary>
        /// BeginScope and EndScope wrap the two HL7ROOT tests so the condition reads MPINUMBER =
        /// value AND (HL7ROOT = ' ' OR HL7ROOT IS NULL). Because AND binds tighter than OR in SQL,
        /// leaving them out would let the NULL test match rows with any MPINUMBER.
        /// </summary>
        private static IQuery _getMasterPatientIndexByMpiNumberAndBlankAssigningAuthority = Select
            .From<mstrptindex>()
            .Where.Column(mstrptindex.Columns.MPINUMBER).Equals.Value.And.BeginScope.Column(mstrptindex.Columns.HL7ROOT)
            .Equals.ConstantValue(" ").Or.Column(mstrptindex.Columns.HL7ROOT).Is.Null.EndScope.EndQuery;
    }
}
