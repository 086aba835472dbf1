/*
 * Loads the confidentiality codes for a set of patient index entries once, when constructed, and
 * answers per-patient lookups from that map. It also exposes its session through ISessionState.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI.Serialization
{
    /// <summary>
    /// Handles mapping patients to confidentiality codes
    /// </summary>
    public class ROIMPISerializerState : ISessionState, IROIConfidentialityCodeContainer
    {
        private Session _session = null;
        private ROIConfidentialityCodesByID _mpiIDsWithConfCodeCount = new ROIConfidentialityCodesByID();

        public ROIMPISerializerState(Session session, IEnumerable<MasterPatientIndex> mpiList)
        {
            _session = session;
            // Codes for all given IDs are fetched in a single call, so patients not in mpiList
            // never appear in the map.
            _mpiIDsWithConfCodeCount = ROIConfidentialityCode.GetConfidentialityCodesByPatientIDs(_session, mpiList.Select(p => p.ID));
        }

        #region IROIConfidentialityCodeContainer Members

        public ValueList GetConfidentialityCodes(long mpiID)
        {
            var valueList = new ValueList();
            // An ID missing from the map gives an empty ValueList, not null.
            if (_mpiIDsWithConfCodeCount.ContainsKey(mpiID))
            {
                foreach (var codeId in _mpiIDsWithConfCodeCount[mpiID])
                {
                    valueList.Add(new Value(codeId));
                }
            }
            return valueList;
        }

        #endregion

        #region ISessionState Members

        public object SessionObject
        {
            get { return _session; }
            // The as cast yields null for a non-Session value, so assigning another type clears
            // the stored session instead of throwing.
            set { _session = value as Session; }
        }

        #endregion
    }
}
