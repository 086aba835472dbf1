/*
 * Declares a generic list type that adds nothing to List<T>.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class SerialList<T> : List<T>
    {
    }
}
