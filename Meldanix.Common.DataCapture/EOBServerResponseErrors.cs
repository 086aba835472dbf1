namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The error an EOB capture service call reports back to its client.
    /// </summary>
    public enum EOBServerResponseErrors
    {
        ServerError,
        NotLicensedForProduct,
        CouldNotLockBatch,
        InvalidPayor,
        InvalidIdentForPayor,
        CouldNotSavePayor
    }
}
