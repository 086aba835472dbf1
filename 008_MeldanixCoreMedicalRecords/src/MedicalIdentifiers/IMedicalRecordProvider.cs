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
