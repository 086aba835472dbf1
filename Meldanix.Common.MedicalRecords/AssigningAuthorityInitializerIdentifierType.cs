namespace Meldanix.Common.MedicalRecords
{
    public enum AssigningAuthorityInitializerIdentifierType
    {
        None,
        Dictated,
        Coded,
        Numeric,
        Document,
        HL7Root,
        ResultsRoot,
        ImageRoot
    }
}
