// Stand-in for Aspose.Words' document tree and page setup: a document holds sections, each with its page setup.
using System.Collections;
using System.Collections.Generic;

namespace Aspose.Words
{
    public enum Orientation
    {
        Portrait,
        Landscape
    }

    public abstract class Node
    {
    }

    /// <summary>
    /// Page measures are in points (1/72 in).
    /// </summary>
    public class PageSetup
    {
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public Orientation Orientation { get; set; }
        public double PageHeight { get; set; }
        public double PageWidth { get; set; }
    }

    public class Section : Node
    {
        public PageSetup PageSetup { get; } = new PageSetup();
    }

    /// <summary>
    /// Enumerates its direct children, the sections.
    /// </summary>
    public class Document : IEnumerable<Node>
    {
        private readonly List<Node> _children = new List<Node>();

        public IEnumerator<Node> GetEnumerator()
        {
            return _children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
