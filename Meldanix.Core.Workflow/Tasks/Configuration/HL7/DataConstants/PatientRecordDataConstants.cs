/*
 * Holds string keys for two unlink settings, one for a master patient index and one for a medical
 * record number. The two classes share the assigning-authority and keyword key texts.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.DataConstants
{
    internal static class UnlinkMPI
    {
        /// <summary>
        /// The stored key text is "Attribute", not the member name, so lookups match on that value.
        /// </summary>
        public const string MasterPatientIndex = "Attribute";
        public const string AssigningAuthority = "AssigningAuthorityAttributeID";
        public const string MPIValueSource = "MPIValueSource";
        public const string MPIKeyword = "KeywordTypeID";
        public const string AssigningAuthorityKeywordTypeID = "AssigningAuthorityKeywordTypeID";
    }

    internal static class UnlinkMRN
    {
        public const string MedicalRecordNumber = "MedicalRecordNumberAttributeID";
        public const string AssigningAuthority = "AssigningAuthorityAttributeID";
        public const string MRNValueSource = "MRNValueSource";
        public const string MRNKeyword = "KeywordTypeID";
        public const string AssigningAuthorityKeywordTypeID = "AssigningAuthorityKeywordTypeID";
    }
}
