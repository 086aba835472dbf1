namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// The document lock reasons (doclock.lockreason) the deficiency pop tells apart: Archive is
    /// the records management lock of a document kept as a record.
    /// </summary>
    internal enum ObjectLockReason : long
    {
        Archive = (long)Meldanix.Core.Document.DocumentLockReason.RIM
    }
}
