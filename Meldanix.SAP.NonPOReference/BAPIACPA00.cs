namespace Meldanix.SAP.NonPOReference {
    /// <summary>
    /// The XI service's BAPIACPA00 rows: the same fields, under the same element names, as the RFC
    /// structure Meldanix.SAPIntegration.Common.SAPTypes.BAPIACPA00, so the service rows convert to it by name. Its own
    /// XML type name keeps it apart from that structure in one serializer; its root element keeps
    /// the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("NonPOReference.BAPIACPA00", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIACPA00")]
    public class BAPIACPA00 : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIACPA00 {
    }
}
