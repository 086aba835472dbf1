namespace Meldanix.SAP.POCreateReference {
    /// <summary>
    /// The XI service's BAPIMEPOTEXT rows: the same fields, under the same element names, as the RFC
    /// structure BAPIMEPOTEXT in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name. Its own XML type name keeps it apart from that structure in one serializer; its
    /// root element keeps the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("POCreateReference.BAPIMEPOTEXT", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIMEPOTEXT")]
    public class BAPIMEPOTEXT : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIMEPOTEXT {
    }
}
