namespace Meldanix.Common.Core.ChangeControl.EnvironmentValue {
    public enum EnvironmentValueType {
        WebServicesUrl = 0,
        WebServicesActivityUrl = 1,
        ExternalServiceUrl = 2,
        SqlQueryUrl = 3,
        XmlQueryUrl = 4,
        BatchDocumentConfigurationFilePath = 5,
        BatchDocumentConfigurationPollingLocation = 6,
        BatchDocumentConfigurationMovePath = 7,
    }
}
