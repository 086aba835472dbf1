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
            return ToDeficiencyAdapterDeficiency(deficiency, physId, toAdapterStatus(deficiency.Status));
        }

        public static IOnBaseDeficiency ToDeficiencyAdapterDeficiency(this DocumentDeficiency deficiency)
        {
            return new OnBaseDeficiency(
                deficiency.ID,
                deficiency.DocumentID,
                deficiency.PhysicianAssignedID,
                toAdapterStatus(deficiency.Status),
                toAdapterType(deficiency.Type));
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
                toAdapterType(deficiency.Type));
        }

        /// <summary>
        /// The adapter names OnBase's statuses as OnBase does; a pending deficiency is one pending
        /// completion, and a status the adapter does not name maps to none (0).
        /// </summary>
        private static DeficiencyStatus toAdapterStatus(Meldanix.Common.MedicalRecords.DeficiencyStatus status)
        {
            if (status == Meldanix.Common.MedicalRecords.DeficiencyStatus.Pending)
            {
                return DeficiencyStatus.PendingCompletion;
            }
            return Enum.TryParse(status.ToString(), out DeficiencyStatus adapterStatus) ? adapterStatus : default;
        }

        /// <summary>
        /// The adapter's types are the signature, missing information and document deficiencies,
        /// under OnBase's names or the names of the missing item; any other type maps to none (0).
        /// </summary>
        private static DeficiencyType toAdapterType(Meldanix.Common.MedicalRecords.DeficiencyType type)
        {
            switch (type)
            {
                case Meldanix.Common.MedicalRecords.DeficiencyType.MissingSignature:
                    return DeficiencyType.Signature;
                case Meldanix.Common.MedicalRecords.DeficiencyType.MissingInformation:
                    return DeficiencyType.MissingInfo;
                case Meldanix.Common.MedicalRecords.DeficiencyType.MissingDocument:
                    return DeficiencyType.Document;
                default:
                    return Enum.TryParse(type.ToString(), out DeficiencyType adapterType) ? adapterType : default;
            }
        }
    }
}
