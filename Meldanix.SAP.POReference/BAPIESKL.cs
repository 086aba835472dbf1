namespace Meldanix.SAP.POReference {
    /// <summary>
    /// The XI service's BAPIESKL rows: the same fields, under the same element names, as the RFC
    /// structure BAPIESKL in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name. Its own XML type name keeps it apart from that structure in one serializer; its
    /// root element keeps the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("POReference.BAPIESKL", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIESKL")]
    public class BAPIESKL : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIESKL {
    }
}
