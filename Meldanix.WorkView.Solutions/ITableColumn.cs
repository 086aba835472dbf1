using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A table column component.
    /// </summary>
    public interface ITableColumn : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
    }
}
