using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A table row component.
    /// </summary>
    public interface ITableRow : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
    }
}
