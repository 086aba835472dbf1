using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A snippet component that shows the resource it points to.
    /// </summary>
    public interface ISnippet : IComponent, ICoreObjectIndexedById, IStyledComponent, IResourceContainer
    {
    }
}
