namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The status of an AP vendor (ailayouts.status).
    /// </summary>
    public enum ICAPVendorStatus : long
    {
        Inactive = 0,
        Active = 1
    }
}
