namespace Meldanix.SAP.RFCReadTableReference {
    /// <summary>
    /// The XI service's RFC_DB_FLD rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Data.RFC_DB_FLD, so the service rows convert to it by name. Its own
    /// XML type name keeps it apart from that structure in one serializer; its root element keeps
    /// the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("RFCReadTableReference.RFC_DB_FLD", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("RFC_DB_FLD")]
    public class RFC_DB_FLD : global::Meldanix.SAPIntegration.Data.RFC_DB_FLD {
    }
}
