// Stand-in for Aspose.Words' document tree and page setup: a document holds sections, each with its page setup.
// No document can be loaded or saved here: the stand-in does no conversion, and those calls throw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Loading;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public enum Orientation
    {
        Portrait,
        Landscape
    }

    public enum NodeType
    {
        Section,
        Paragraph,
        Shape,
        GroupShape
    }

    /// <summary>
    /// The file formats a document is saved in.
    /// </summary>
    public enum SaveFormat
    {
        Pdf,
        Tiff,
        Html,
        Docx
    }

    public abstract class Node
    {
        public abstract NodeType NodeType { get; }

        public Node ParentNode { get; set; }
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
        public override NodeType NodeType => NodeType.Section;

        public PageSetup PageSetup { get; } = new PageSetup();
    }

    public class Paragraph : Node
    {
        public override NodeType NodeType => NodeType.Paragraph;

        public Section ParentSection => ParentNode as Section;
    }

    /// <summary>
    /// Unit conversions; a pixel is taken at 96 per inch, a point at 72.
    /// </summary>
    public static class ConvertUtil
    {
        public static double PointToPixel(double points)
        {
            return points * 96.0 / 72.0;
        }
    }

    /// <summary>
    /// Enumerates its direct children, the sections.
    /// </summary>
    public class Document : IEnumerable<Node>
    {
        private const string NoConversion = "The Aspose.Words stand-in does no conversion: it cannot load or save a document.";

        private readonly List<Node> _children = new List<Node>();

        public Document()
        {
        }

        public Document(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }

        public Document(Stream stream, HtmlLoadOptions loadOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public IEnumerable<Section> Sections => _children.OfType<Section>();

        public int PageCount => throw new NotSupportedException(NoConversion);

        /// <summary>
        /// The children of the given type; the stand-in's nodes hold no children of their own,
        /// so a deep search finds the same.
        /// </summary>
        public IEnumerable<Node> GetChildNodes(NodeType nodeType, bool isDeep)
        {
            return _children.Where(child => child.NodeType == nodeType).ToList();
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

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
