namespace Meldanix.SAP.InternalOrderCreate {
    /// <summary>
    /// The XI service's BAPIPAREX rows: the same fields, under the same element names, as the RFC
    /// structure BAPIPAREX in Meldanix.SAPIntegration.Common.SAPTypes, so the service rows convert to it
    /// by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIPAREX : global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIPAREX {
    }
}
