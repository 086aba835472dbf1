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
    /// Extension methods support the <see cref="ILimitedMetadata" />.
    /// </summary>
    public static class LimitedMetadataExtension
    {
        /// <summary>
        /// Updates the <see cref="ILimitedMetadata.LimitedMetadataType" /> to be Full.
        /// </summary>
        /// <param name="limitedMetadata">
        /// The <see cref="ILimitedMetadata" /> to update.
        /// </param>
        public static void UpdateLimitedMetadata(this ILimitedMetadata limitedMetadata)
        {
            // Only a Limited value is changed; any other value is left as it is.
            if (limitedMetadata.IsLimited())
            {
                limitedMetadata.LimitedMetadataType = IHEMetadataType.Full;
            }
        }

        /// <summary>
        /// Determines if the <see cref="ILimitedMetadata.LimitedMetadataType" /> is set to be
        /// Limited.
        /// </summary>
        /// <param name="limitedMetadata">
        /// The <see cref="ILimitedMetadata" /> to check for Limited.
        /// </param>
        /// <returns>True if set to limited; otherwise false.</returns>
        public static bool IsLimited(this ILimitedMetadata limitedMetadata)
        {
            return limitedMetadata.LimitedMetadataType == IHEMetadataType.Limited;
        }

        /// <summary>
        /// Determines if the <see cref="ILimitedMetadata.LimitedMetadataType" /> is set to be Full.
        /// </summary>
        /// <param name="limitedMetadata">
        /// The <see cref="ILimitedMetadata" /> to check for Full.
        /// </param>
        /// <returns>True if set to full; otherwise false.</returns>
        public static bool IsFull(this ILimitedMetadata limitedMetadata)
        {
            return limitedMetadata.LimitedMetadataType == IHEMetadataType.Full;
        }
    }
}
