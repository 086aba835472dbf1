namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// An element of VendorListResponse.xsd that its readers pass on whole; none of its fields is read here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    public partial class VendorListResponseVendorCompany
    {
    }
}
