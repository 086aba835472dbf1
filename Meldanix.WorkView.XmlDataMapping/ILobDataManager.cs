namespace Meldanix.WorkView.XmlDataMapping;

/// <summary>
/// A data manager for an XML Data Mapping whose source is a LOB Broker operation.
/// </summary>
public interface ILobDataManager : IXmlDataManager
{
}
