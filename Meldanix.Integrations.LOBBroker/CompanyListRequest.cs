using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// The LOB broker's "CompanyLookup" request; it has no criteria, so the broker lists every company
    /// (CompanyListResponse).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/CompanyListRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/CompanyListRequest.xsd", IsNullable=false)]
    public partial class CompanyListRequest {
    }
}
