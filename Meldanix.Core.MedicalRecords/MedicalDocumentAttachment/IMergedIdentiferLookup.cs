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
    ///     An interface which allows us to look up merged records
    /// </summary>
    internal interface IMergedIdentiferLookup
    {

        /// <summary>
        ///     Finds a merged/surviving Chart for a given external identifier
        /// </summary>
        /// <param name="searchID"></param>
        /// <returns></returns>
        IChart FindMergedIdentifiler(IChartExternalID searchID);

        /// <summary>
        ///     Finds the surviving related patient records for a given medical record external identifier
        /// </summary>
        /// <param name="searchID"></param>
        /// <returns></returns>
        IRelatedPatientRecords FindMergedIdentifiler(IMedRecExternalID searchID);

        /// <summary>
        ///     Finds the surviving Indentifier (be it the selfsame, or one in which an MPI is merged), for the matching mpi
        /// </summary>
        /// <param name="searchID"></param>
        /// <returns></returns>
        IMasterPatientIndex FindMergedIdentifiler(IMasterPatientIndexExternalID searchID);

    }
}
