namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// An element of POLinesResponse.xsd that its readers pass on whole; none of its fields is read here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/POLinesResponse.xsd")]
    public partial class POLinesResponseDistributionDataGLDataGLDataElement
    {
    }
}
