namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// What a generated IHE unique ID (OID) names; its number is the OID's part after the fixed root.
    /// </summary>
    public enum UIDType : long
    {
        Repository = 1,
        Document = 2,
        Submission = 3,
    }
}
