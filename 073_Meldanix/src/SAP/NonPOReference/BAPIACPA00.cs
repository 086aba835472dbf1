namespace Meldanix.SAP.NonPOReference {
    /// <summary>
    /// The XI service's BAPIACPA00 rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Common.SAPTypes.BAPIACPA00, so the service rows convert to it by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIACPA00 : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIACPA00 {
    }
}
