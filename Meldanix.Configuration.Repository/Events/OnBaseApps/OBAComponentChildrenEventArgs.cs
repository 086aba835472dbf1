/*
 * Carries two OBAComponentBase references as event data: the constructor stores its first argument
 * in Component and its second in ChildComponent, neither checked for null.
 */
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Events.OnBaseApps
{
    public class OBAComponentChildrenEventArgs : System.EventArgs
    {
        public OBAComponentChildrenEventArgs(OBAComponentBase component, OBAComponentBase childComponent)
        {
            Component = component;
            ChildComponent = childComponent;
        }

        public OBAComponentBase Component { get; private set; }
        public OBAComponentBase ChildComponent { get; private set; }
    }
}
