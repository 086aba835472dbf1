/*
 * Reads and deletes the rows that link patients (MPI IDs) to confidentiality codes, and answers
 * whether a patient carries the VVIP code. The VVIP code ID is read from the system settings for
 * the data source on each call. The NonVVIP readers exclude it, and IsPatientVVIP matches it. The
 * batch readers split the MPI list into IN-clause batches, run one query per batch in its own data
 * operation, and group the rows into a map from MPI ID to a set of code IDs.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ConfidentialityCodeXPatientDataAccess : DataAccessBase
    {
        #region Static queries

        /// <summary>
        /// Deletes all rows for a given mpiid
        /// </summary>
        private static readonly IModifierQuery<mrconfcodexpatient> _deleteAllByMpiID =
            Meldanix.Data.Delete<mrconfcodexpatient>.Where.Column(mrconfcodexpatient.Columns.MPINUM).Equals.Value.EndQuery;

        private static readonly IQuery _getConfidentialityCodesByMpiID =
            Select.From<mrconfcodexpatient>().Where.Column(mrconfcodexpatient.Columns.MPINUM).Equals.Value.EndQuery;

        private static readonly IQuery _getAllConfidentialityCodesByMpis =
            Select.From<mrconfcodexpatient>().Where.Column(mrconfcodexpatient.Columns.MPINUM).In.Values.EndQuery;

        /// <summary>
        /// The parameters go in the order MPI ID, then excluded code ID, matching the two
        /// placeholders.
        /// </summary>
        private static readonly IQuery _getNonVVIPConfidentialityCodesByMpi =
            Select.From<mrconfcodexpatient>().Where.Column(mrconfcodexpatient.Columns.MPINUM).Equals.Value.And.Column(mrconfcodexpatient.Columns.CONFCODENUM).NotEquals.Value.EndQuery;

        /// <summary>
        /// Here the excluding code binds after the IN list, the reverse of the chart query, so
        /// the call passes the ID list first.
        /// </summary>
        private static readonly IQuery _getNonVVIPConfidentialityCodesByMpis =
            Select.From<mrconfcodexpatient>().Where.Column(mrconfcodexpatient.Columns.MPINUM).In.Values.And.Column(mrconfcodexpatient.Columns.CONFCODENUM).NotEquals.Value.EndQuery;

        /// <summary>
        /// Matches only rows that carry both the given patient and the given code, so a non-empty
        /// result means that link exists.
        /// </summary>
        private static readonly IQuery _getVVIPConfidentialityCodesByMpiID =
            Select.From<mrconfcodexpatient>().Where.Column(mrconfcodexpatient.Columns.MPINUM).Equals.Value.And.Column(mrconfcodexpatient.Columns.CONFCODENUM).Equals.Value.EndQuery;

        #endregion

        internal ConfidentialityCodeXPatientDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        /// <summary>
        /// Returns all codes for the patient, the VVIP code included.
        /// </summary>
        internal ConfidentialityCodeXPatientList GetConfidentialityCodesByMpiID(long mpiID)
        {
            return _getConfidentialityCodesByMpiID.ExecuteListAs<ConfidentialityCodeXPatientList>(this.NewDataOperation(), mpiID);
        }

        /// <summary>
        /// The result includes the VVIP code, and GetNonVVIPConfidentialityCodesForPatient leaves
        /// it out. A patient with no rows gets no key.
        /// </summary>
        internal ConfidentialityCodeXPatientListByMPIID GetAllConfidentialityCodesForPatient(IEnumerable<long> mpiids)
        {
            var ccListsByMpis = new ConfidentialityCodeXPatientListByMPIID();
            foreach (var idList in mpiids.Slice().AsInClauseList())
            {
                foreach (var cc in _getAllConfidentialityCodesByMpis.ExecuteListAs<ConfidentialityCodeXPatientList>(this.NewDataOperation(), idList))
                {
                    if (!ccListsByMpis.ContainsKey(cc.MpiID))
                    {
                        ccListsByMpis.Add(cc.MpiID, new HashSet<long>());
                    }
                    ccListsByMpis[cc.MpiID].Add(cc.ConfidentialityCodeID);
                }
            }

            return ccListsByMpis;
        }

        internal void DeleteAllByMpiID(long mpiID)
        {
            _deleteAllByMpiID.Execute(this.NewDataOperation(), mpiID);
        }

        internal IEnumerable<long> GetNonVVIPConfidentialityCodesForPatient(long mpiid)
        {
            var vvipid = SystemSettings.GetSystemSettings(this.DataSourceName).GetVVIPConfidentialityCodeID();

            // Returns only the code IDs from the matching rows. The sequence is empty when the
            // patient has no codes or has only the VVIP code.
            return _getNonVVIPConfidentialityCodesByMpi.ExecuteList<mrconfcodexpatient>(this.NewDataOperation(), mpiid, vvipid).Convert(item => item.confcodenum);
        }

        internal ConfidentialityCodeXPatientListByMPIID GetNonVVIPConfidentialityCodesForPatient(IEnumerable<long> mpiids)
        {
            var vvipid = SystemSettings.GetSystemSettings(this.DataSourceName).GetVVIPConfidentialityCodeID();
            var ccListsByMpis = new ConfidentialityCodeXPatientListByMPIID();
            foreach (var idList in mpiids.Slice().AsInClauseList())
            {
                // The ID batch comes first and the VVIP ID second, matching the placeholder order
                // of _getNonVVIPConfidentialityCodesByMpis.
                foreach (var cc in _getNonVVIPConfidentialityCodesByMpis.ExecuteListAs<ConfidentialityCodeXPatientList>(this.NewDataOperation(), idList, vvipid))
                {
                    if (!ccListsByMpis.ContainsKey(cc.MpiID))
                    {
                        ccListsByMpis.Add(cc.MpiID, new HashSet<long>());
                    }
                    ccListsByMpis[cc.MpiID].Add(cc.ConfidentialityCodeID);
                }
            }

            return ccListsByMpis;
        }

        internal bool IsPatientVVIP(long mpiID)
        {
            var vvipid = SystemSettings.GetSystemSettings(this.DataSourceName).GetVVIPConfidentialityCodeID();

            var list = _getVVIPConfidentialityCodesByMpiID.ExecuteListAs<ConfidentialityCodeXPatientList>(this.NewDataOperation(), mpiID, vvipid);
            // Example: with VVIP code 9, a patient linked to codes 3 and 9 yields one row and
            // true, while a patient linked only to 3 yields no rows and false.
            return list.Count > 0;
        }        
    }
}
