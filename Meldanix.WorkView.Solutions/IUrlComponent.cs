/*
 * Base for components that load a URL Source, with optional URL encoding.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface IUrlComponent : IComponent, ICoreObjectIndexedById
    {
        string Source { get; }

        bool EnableUrlEncoding { get; }
    }
}
