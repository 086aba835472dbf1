// Stand-in for Datalogics.PDFL.OptionalContentOrderLeaf: a leaf of the optional content order. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class OptionalContentOrderLeaf : OptionalContentOrderNode
    {
        public OptionalContentOrderLeaf(OptionalContentGroup group) { Group = group; }
        public OptionalContentGroup Group { get; set; }
    }
}
