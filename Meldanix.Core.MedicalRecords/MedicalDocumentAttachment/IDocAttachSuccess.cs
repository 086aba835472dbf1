using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix;
using Meldanix.IO;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     An interface to take care of the handling of what happens once a document has been successfully
    ///     attached to a medical record
    /// </summary>
    internal interface IDocAttachSuccess
    {

        /// <summary>
        ///     Returns true if the attachment has been acknowledged, and false if the attachment has not been acknowledged yet
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="mpi"></param>
        /// <param name="medicalRecord"></param>
        /// <param name="chart"></param>
        /// <returns></returns>
        bool OnAttachmentSuccess(IDocumentKeywordUpdate doc, IMasterPatientIndex mpi,
            IMedicalRecord medicalRecord, IChart chart);

    }
}
