namespace Meldanix.WorkView.XmlDataMapping;

/// <summary>
/// A data manager for an XML Data Mapping whose source is a WCF service.
/// </summary>
public interface IWcfDataManager : IXmlDataManager
{
}
