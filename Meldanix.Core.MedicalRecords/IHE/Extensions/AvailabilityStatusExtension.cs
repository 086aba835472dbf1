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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Extensions
{
    /// <summary>
    /// Extension methods for the <see cref="IAvailabilityStatus" />.
    /// </summary>
    public static class AvailabilityStatusExtension
    {
        /// <summary>
        /// An extension method to set <see cref="IAvailabilityStatus.AvailabilityStatus" /> to
        /// Approved.
        /// </summary>
        /// <param name="availabilityStatus">
        /// <see cref="IAvailabilityStatus" /> To set to approved.
        /// </param>
        public static void SetAvailabilityStatusToApproved(this IAvailabilityStatus availabilityStatus)
        {
            // Assumes a non-null argument; a null instance throws NullReferenceException.
            availabilityStatus.AvailabilityStatus = AvailabilityStatusType.Approved;
        }

        /// <summary>
        /// Determines whether the <see cref="IAvailabilityStatus.AvailabilityStatus" /> is
        /// approved.
        /// </summary>
        /// <param name="availabilityStatus">
        /// The <see cref="IAvailabilityStatus" /> to check for approval.
        /// </param>
        /// <returns>True if approved; otherwise false.</returns>
        public static bool IsApproved(this IAvailabilityStatus availabilityStatus)
        {
            return availabilityStatus.AvailabilityStatus == AvailabilityStatusType.Approved;
        }

        /// <summary>
        /// Determines whether the <see cref="IAvailabilityStatus.AvailabilityStatus" /> is
        /// deprecated.
        /// </summary>
        /// <param name="availabilityStatus">
        /// The <see cref="IAvailabilityStatus" /> to check for deprecated.
        /// </param>
        /// <returns>True if deprecated; otherwise false.</returns>
        public static bool IsDeprecated(this IAvailabilityStatus availabilityStatus)
        {
            return availabilityStatus.AvailabilityStatus == AvailabilityStatusType.Deprecated;
        }
    }
}
