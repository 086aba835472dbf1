namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// IHE actions by position. None sits at 6 rather than 0, so a default value reads as PixQuery.
    /// </summary>
    public enum IHEEventAction
    {
        PixQuery,
        DocumentSearch,
        DocumentSubmission,
        RetrieveDocument,
        XDRDocSubmit,
        XDSDocInitiate,
        None,
        PurgeDocument,
        XDSDocCreate,
        XDRDocCreate,
        XDSDocQuery,
        ReadRead
    }
}
