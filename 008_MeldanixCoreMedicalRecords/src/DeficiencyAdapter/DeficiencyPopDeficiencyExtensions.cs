using System;
using System.Collections.Generic;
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
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
using Meldanix.Core.MedicalRecords.DeficiencyAdapter;
using Meldanix.Core.MedicalRecords.DeficiencyPop;

namespace Meldanix.Core.MedicalRecords.DeficiencyAdapter
{
    /// <summary>
    /// Provides mapping between an OnBase OOTB Deficiency object and 
    /// the Deficiency object used in the Deficiency Adapter Feature.
    /// </summary>
    internal static class DeficiencyPopDeficiencyExtensions
    {
        /// <summary>
        /// Keeps the current status; the overload below is used when sending a status change.
        /// </summary>
        public static IOnBaseDeficiency ToDeficiencyAdapterDeficiency(this IDeficiencyPopDeficiency deficiency, long physId)
        {
            return ToDeficiencyAdapterDeficiency(deficiency, physId, deficiency.Status);
        }

        public static IOnBaseDeficiency ToDeficiencyAdapterDeficiency(this DocumentDeficiency deficiency)
        {
            return new OnBaseDeficiency(
                deficiency.ID,
                deficiency.DocumentID,
                deficiency.PhysicianAssignedID,
                deficiency.Status,
                deficiency.Type);
        }

        /// <summary>
        /// A null DocumentID is mapped to 0. The physician comes from physId, not from the
        /// deficiency.
        /// </summary>
        public static IOnBaseDeficiency ToDeficiencyAdapterDeficiency(this IDeficiencyPopDeficiency deficiency, long physId, DeficiencyStatus newStatus)
        {
            return new OnBaseDeficiency(
                deficiency.ID,
                deficiency.DocumentID.GetValueOrDefault(),
                physId,
                newStatus,
                deficiency.Type);
        }
    }
}
