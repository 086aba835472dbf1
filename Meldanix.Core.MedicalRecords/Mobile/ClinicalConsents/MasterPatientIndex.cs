/*
 * Finds the master patient index for an encounter by chart ID number, passing the session to
 * MasterPatientIndexDataAccess. The caller chooses whether an empty assigning authority is left
 * out of the match or matched as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Mobile.Data_Access;
using Meldanix;
using MasterPatientIndexDataAccess = Meldanix.Core.MedicalRecords.Mobile.Data_Access.MasterPatientIndexDataAccess;

namespace Meldanix.Core.MedicalRecords.Mobile.ClinicalConsents
{
    internal class MasterPatientIndex
    {
        /// <summary>
        /// Gets a MasterPatientIndex object based on a given Encounter ID and Assigning Authority
        /// </summary>
        public static MedicalRecords.MasterPatientIndex GetMasterPatientIndexByEncounter(Session session, string encounter, string assigningAuthority, bool matchEmptyAssigningAuthority)
        {
            MasterPatientIndexDataAccess dataAccess = new MasterPatientIndexDataAccess(session);
            // If empty authorities are not to be matched and the authority is null or empty, the
            // lookup ignores the HL7 root. Otherwise the authority, empty or not, is passed as the
            // HL7 root filter.
            if (!matchEmptyAssigningAuthority && StringUtils.IsNullOrEmpty(assigningAuthority))
                return dataAccess.GetMasterPatientIndexByEncounter(encounter);
            return dataAccess.GetMasterPatientIndexByEncounter(encounter, assigningAuthority);
        }
    }
}
