using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A table cell component.
    /// </summary>
    public interface ITableCell : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
    }
}
