namespace Meldanix.SAP.InternalOrderCreate {
    /// <summary>
    /// A row of the order-create service's table of relations to copy. The caller only sends the
    /// table empty and reads nothing back from it, so the row carries no fields here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPI2075_6 {
    }
}
