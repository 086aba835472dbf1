namespace Meldanix.SAP.RFCReadTableReference {
    /// <summary>
    /// The XI service's TAB512 rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Data.TAB512, so the service rows convert to it by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class TAB512 : global::Meldanix.SAPIntegration.Data.TAB512 {
    }
}
