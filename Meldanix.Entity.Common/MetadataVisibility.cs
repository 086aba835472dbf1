using System;

namespace Meldanix.Entity.Common
{
    /// <summary>
    /// Whether an entity type or field is shown and can be edited; tested bit by bit.
    /// </summary>
    [Flags]
    public enum MetadataVisibility
    {
        None = 0,
        Hidden = 1,
        VisibleAndEditable = 2
    }
}
