// Stand-in for Datalogics.PDFL.OptionalContentOrderArray: the order array of optional content. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class OptionalContentOrderArray : OptionalContentOrderNode
    {
        private readonly List<OptionalContentOrderNode> _nodes = new List<OptionalContentOrderNode>();
        public int Length { get { return _nodes.Count; } }
        public void Insert(int index, OptionalContentOrderNode node) { _nodes.Insert(index, node); }
    }
}
