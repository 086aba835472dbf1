namespace Meldanix.SAP.RFCReadTableReference {
    /// <summary>
    /// The XI service's RFC_DB_OPT rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Data.RFC_DB_OPT, so the service rows convert to it by name. Its own
    /// XML type name keeps it apart from that structure in one serializer; its root element keeps
    /// the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("RFCReadTableReference.RFC_DB_OPT", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("RFC_DB_OPT")]
    public class RFC_DB_OPT : global::Meldanix.SAPIntegration.Data.RFC_DB_OPT {
    }
}
