/*
 * Declares a callback type that takes a request, and an internal enum with two states.
 */
using Meldanix.Common;

using Meldanix.Core;

namespace Meldanix.Services
{
    public delegate void SetContext(Meldanix.Types.Request r);
    internal enum PoolState : int { Unintialized, Initialized };
}
