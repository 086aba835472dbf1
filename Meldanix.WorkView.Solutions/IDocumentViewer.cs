using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A document viewer component, bound to a data source and a data address.
    /// </summary>
    public interface IDocumentViewer : IComponent, ICoreObjectIndexedById, IStyledComponent, IDataSourceContainer, IDataAddress
    {
    }
}
