using System;
using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// An interface for our medical record provider
    /// </summary>
    internal interface IMedicalRecordProvider
    {
        /// <summary>
        /// Finds a mrn object from the given external mrn ID
        /// </summary>
        /// <param name="mrnExternalID"></param>
        MedicalRecord FromMedicalRecordNumber(IMedRecExternalID mrnExternalID);

        /// <summary>
        /// Finds a mrn object from the given internal medicalrecord ID
        /// </summary>
        /// <param name="mrnum"></param>
        MedicalRecord MRNFromInternalID(long mrnum);

    }
}
