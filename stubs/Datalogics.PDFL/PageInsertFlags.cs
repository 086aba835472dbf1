// Stand-in for Datalogics.PDFL.PageInsertFlags: page insertion options.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum PageInsertFlags
    {
        None = 0,
        Bookmarks = 1,
        Threads = 2,
        DoNotMergeFonts = 4,
        DoNotResolveInvalidStructureParentReferences = 8,
        DoNotRemovePageInheritance = 16,
        All = Bookmarks | Threads,
    }
}
