using System;

namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The modules an entity type is shown in; tested bit by bit.
    /// </summary>
    [Flags]
    public enum ModuleVisibility
    {
        None = 0,
        View = 1,
        ContentRepository = 2,
        Workflow = 4,
        Standalone = 8
    }
}
