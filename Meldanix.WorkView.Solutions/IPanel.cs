using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A panel component: a styled container.
    /// </summary>
    public interface IPanel : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
    }
}
