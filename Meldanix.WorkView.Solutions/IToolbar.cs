/*
 * A toolbar component, indexed by ID, with a docking mode.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface IToolbar : IComponent, ICoreObjectIndexedById
    {
        ComponentDockingProperty DockingMode { get; }
}
}
