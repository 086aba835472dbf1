namespace Meldanix.SAP.POCreateReference {
    /// <summary>
    /// The XI service's BAPIEIKP rows: the same fields, under the same element names, as the RFC
    /// structure BAPIEIKP in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIEIKP : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIEIKP {
    }
}
