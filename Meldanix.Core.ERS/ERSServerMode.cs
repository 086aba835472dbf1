namespace Meldanix.Core.ERS
{
    /// <summary>
    /// The kind of Event Relay Server: read by name from the service's "mode" setting, and cast
    /// from the flags column of an external event url.
    /// </summary>
    public enum ERSServerMode
    {
        Default,
        Idol,
        ThirdPartyEcm,
        Standard,
        Enterprise,
        Hybrid,
        PatientContext,
        MUMPS,
        EIS,
        EISService,
        // The third-party ECM integration's (015) name for its servers' mode.
        TPEServer = ThirdPartyEcm,
    }
}
