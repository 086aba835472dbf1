namespace Meldanix.SAP.RFCReadTableReference {
    /// <summary>
    /// The XI service's TAB512 rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Data.TAB512, so the service rows convert to it by name. Its own
    /// XML type name keeps it apart from that structure in one serializer; its root element keeps
    /// the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("RFCReadTableReference.TAB512", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("TAB512")]
    public class TAB512 : global::Meldanix.SAPIntegration.Data.TAB512 {
    }
}
