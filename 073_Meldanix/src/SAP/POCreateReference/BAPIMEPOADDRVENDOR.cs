namespace Meldanix.SAP.POCreateReference {
    /// <summary>
    /// The XI service's BAPIMEPOADDRVENDOR rows: the same fields, under the same element names, as the RFC
    /// structure BAPIMEPOADDRVENDOR in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIMEPOADDRVENDOR : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIMEPOADDRVENDOR {
    }
}
