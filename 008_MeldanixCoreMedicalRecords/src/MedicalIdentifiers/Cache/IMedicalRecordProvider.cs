using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    /// Medical record lookups by external identifier or record number.
    /// </summary>
    internal interface IMedicalRecordProvider
    {
        MedicalRecord FromMedicalRecordNumber(IMedRecExternalID mrnExternalID);

        MedicalRecord MRNFromInternalID(long mrnum);
    }
}
