namespace Meldanix.Services.Client
{
    /// <summary>
    /// The licence a connect request asks the server to consume; ConnectClientProcess turns it
    /// into the request's license or privilege parameter.
    /// </summary>
    public enum LicenseConsumeType
    {
        /// <summary>The default: ConnectClientProcess adds no licence parameter for it.</summary>
        ClientDocumentServices,
        ConsumeNone,
        FieldReportingLicense,
        MedicalRecords,
        AgendaMinutes,
        UnityClient,
        RevenueCycleManagement,
        OnBaseStudio
    }
}
