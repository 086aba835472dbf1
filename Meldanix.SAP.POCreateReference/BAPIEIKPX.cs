namespace Meldanix.SAP.POCreateReference {
    /// <summary>
    /// The XI service's BAPIEIKPX rows: the same fields, under the same element names, as the RFC
    /// structure BAPIEIKPX in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name. Its own XML type name keeps it apart from that structure in one serializer; its
    /// root element keeps the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("POCreateReference.BAPIEIKPX", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIEIKPX")]
    public class BAPIEIKPX : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIEIKPX {
    }
}
