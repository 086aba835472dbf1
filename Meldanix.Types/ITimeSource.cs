/*
 * Supplies the current UTC time through an interface rather than reading DateTime.UtcNow directly.
 */
using System;

namespace Meldanix.Types
{
    public interface ITimeSource
    {
        System.DateTime UtcNow { get; }
    }
}
