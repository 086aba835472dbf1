/*
 * Returns a length, as a long, for an item identified by a Guid.
 */
using System;

namespace Meldanix.Unity.Services
{
    internal interface IStreamServiceAccess
    {
        long Length(Guid guid);
    }
}
