using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.IO;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     Provides an interface to handle the document attachment failure
    /// </summary>
    internal interface IMedicalDocumentAttachmentFailure
    {
        /// <summary>
        ///     A method to provide for any custom behavior when a document attachment has failed
        /// </summary>
        /// <param name="documentToUpdate"></param>
        /// <param name="status"></param>
        /// <param name="mpiExternalID"></param>
        /// <param name="mrnExternalID"></param>
        /// <param name="chartExternalID"></param>
        /// <returns></returns>
        bool OnAttachmentFailure(IDocumentKeywordUpdate documentToUpdate,
            IDocAttachResults status,
            IMasterPatientIndexExternalID mpiExternalID,
            IMedRecExternalID mrnExternalID,
            IChartExternalID chartExternalID);
    }
}
