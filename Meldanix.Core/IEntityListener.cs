/*
 * Implementers return an EntityEventHandler, whose signature carries the session, entity event
 * type and properties.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public interface IEntityListener
    {
        EntityEventHandler GetEntityEventHandler();
    }
}
