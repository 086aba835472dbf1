namespace Meldanix.SAP.POReference {
    /// <summary>
    /// The XI service's BAPIEKKOTX rows: the same fields, under the same element names, as the RFC
    /// structure BAPIEKKOTX in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name. Its own XML type name keeps it apart from that structure in one serializer; its
    /// root element keeps the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("POReference.BAPIEKKOTX", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIEKKOTX")]
    public class BAPIEKKOTX : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIEKKOTX {
    }
}
