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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// A no-op implementation of attachment failure. Used to prevent a null object exception when the user doesn't supply one
    /// </summary>
    internal sealed class NoOpAttachmentFailure : IMedicalDocumentAttachmentFailure
    {
        /// <summary>
        /// "Handle's" an attachment failure by doing nothing
        /// </summary>
        /// <param name="documentToUpdate">Part of the interface's API, and isn't used</param>
        /// <param name="status">Part of the interface's API, and isn't used</param>
        /// <param name="mpiExternalID">Part of the interface's API, and isn't used</param>
        /// <param name="mrnExternalID">Part of the interface's API, and isn't used</param>
        /// <param name="chartExternalID">Part of the interface's API, and isn't used</param>
        /// <returns>Always returns false to indicate no retry</returns>
        public bool OnAttachmentFailure(IDocumentKeywordUpdate documentToUpdate, IDocAttachResults status, IMasterPatientIndexExternalID mpiExternalID, IMedRecExternalID mrnExternalID, IChartExternalID chartExternalID)
        {
            // Returning false means the caller does not retry the attachment.
            return false;
        }
    }
}
