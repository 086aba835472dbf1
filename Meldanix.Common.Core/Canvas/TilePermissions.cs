/*
 * Flags enum of tile permissions: None is 0, View is bit 1.
 */
using System;

namespace Meldanix.Common.Core.Canvas
{
    [Flags]
    public enum TilePermissions
    {
        None = 0,
        View = 1
    }
}
