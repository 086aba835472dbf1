// Stand-in for Datalogics.PDFL.EmbedFlags: font embedding options.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum EmbedFlags
    {
        None = 0,
        Incremental = 1,
    }
}
