namespace Meldanix.SAP.POReference {
    /// <summary>
    /// The XI service's BAPIESLLTX rows: the same fields, under the same element names, as the RFC
    /// structure BAPIESLLTX in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name. Its own XML type name keeps it apart from that structure in one serializer; its
    /// root element keeps the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("POReference.BAPIESLLTX", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIESLLTX")]
    public class BAPIESLLTX : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIESLLTX {
    }
}
