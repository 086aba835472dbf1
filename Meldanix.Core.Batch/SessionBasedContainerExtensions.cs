/*
 * Adds each item of a sequence to a session-based container, calling Add once per item with the
 * same session, in enumeration order.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Batch
{
    public static class SessionBasedContainerExtensions
    {
        public static void AddRange<T>( this ISessionBasedContainer<T> container,
            Session session, IEnumerable<T> things )
        {
            foreach( T thing in things )
            {
                container.Add( session, thing );
            }
        }
    }
}
