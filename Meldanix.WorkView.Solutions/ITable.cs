/*
 * A styled table component whose options form one ComponentTableBehaviors value.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface ITable : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
        ComponentTableBehaviors Behaviors { get; }
    }
}
