// Stand-in for Datalogics.PDFL.SaveFlags: document save options.
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum SaveFlags
    {
        None = 0,
        Full = 1,
        Incremental = 2,
        Linearized = 4,
        Compress = 8,
        CompressLZW = 16,
        Abbreviated = 32,
        RemoveUnused = 64,
        OptimizeFonts = 128,
        ObjectStreamGeneric = 256,
        SquishNameTree = 512,
        NoOptimize = 1024,
    }
}
