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
using FenteLor;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Logging;
using Meldanix.Logging.Audit;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     The result status of the MedDocumentAttachment during an attempted attach operation.
    ///     This interface provides basic information for how a docuement was attached, or an explanation
    ///     as to why the attachment failed
    /// </summary>
    public interface IDocAttachResults
    {
        /// <summary>
        ///     Whether or not the document was successfully attached
        ///     This check is available to check high level success between either
        ///     single or universal document attachment.
        /// </summary>
        /// <returns>A success flag which when true specifies the document was attached</returns>
        bool WasDocumentAttached { get; }

        /// <summary>
        ///     Whether or not the patient attachment is conclusive
        /// </summary>
        /// <returns></returns>
        bool PatientAttachmentConclusive { get; }

        /// <summary>
        ///     Whether or not the chart attachment is conclusive
        /// </summary>
        /// <returns></returns>
        bool ChartAttachmentConclusive { get; }
    }
}
