namespace Meldanix.SAP.RFCReadTableReference {
    /// <summary>
    /// The XI service's RFC_DB_OPT rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Data.RFC_DB_OPT, so the service rows convert to it by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class RFC_DB_OPT : global::Meldanix.SAPIntegration.Data.RFC_DB_OPT {
    }
}
