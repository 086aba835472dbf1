using Meldanix.Diagnostics;
using Meldanix.ModuleSupport;

namespace Meldanix.Core
{
    public interface IEntityListener
    {
        EntityEventHandler GetEntityEventHandler();
    }
}
