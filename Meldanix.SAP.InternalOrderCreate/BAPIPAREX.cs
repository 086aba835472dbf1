namespace Meldanix.SAP.InternalOrderCreate {
    /// <summary>
    /// The XI service's BAPIPAREX rows: the same fields, under the same element names, as the RFC
    /// structure BAPIPAREX in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name. Its own XML type name keeps it apart from that structure in one serializer; its
    /// root element keeps the structure's name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("InternalOrderCreate.BAPIPAREX", Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.Xml.Serialization.XmlRootAttribute("BAPIPAREX")]
    public class BAPIPAREX : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIPAREX {
    }
}
