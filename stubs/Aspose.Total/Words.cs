// Stand-in for Aspose.Words' document tree and page setup: a document holds sections, each with its page setup
// and its headers and footers, which hold paragraphs of runs; nodes can be moved, cloned and imported, and
// text replaced, in memory. No document can be loaded or saved here: the stand-in does no conversion, and
// those calls throw.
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
        GroupShape,
        HeaderFooter,
        Run,
        FieldStart,
        FieldEnd,
        Any
    }

    /// <summary>
    /// The file formats a document is saved in.
    /// </summary>
    public enum SaveFormat
    {
        Pdf,
        Tiff,
        Html,
        Docx,
        Rtf
    }

    /// <summary>
    /// The header and footer slots of a section.
    /// </summary>
    public enum HeaderFooterType
    {
        HeaderEven,
        HeaderPrimary,
        FooterEven,
        FooterPrimary,
        HeaderFirst,
        FooterFirst
    }

    public abstract class Node
    {
        public abstract NodeType NodeType { get; }

        public CompositeNode ParentNode { get; set; }

        /// <summary>
        /// The document the node belongs to; it is set when the node is made or imported.
        /// </summary>
        public Document Document { get; internal set; }

        /// <summary>
        /// The node after this one under the same parent, or null.
        /// </summary>
        public Node NextSibling
        {
            get
            {
                List<Node> siblings = ParentNode?.Children;
                int index = siblings == null ? -1 : siblings.IndexOf(this);
                return index >= 0 && index + 1 < siblings.Count ? siblings[index + 1] : null;
            }
        }

        public Range Range => new Range(this);

        /// <summary>
        /// The node's text; a composite node gives its children's text in order.
        /// </summary>
        public virtual string GetText()
        {
            return string.Empty;
        }

        /// <summary>
        /// Takes the node out of its parent.
        /// </summary>
        public void Remove()
        {
            ParentNode?.Children.Remove(this);
            ParentNode = null;
        }

        /// <summary>
        /// A copy of the node, without a parent; a composite node copies its children when
        /// isCloneChildren is set.
        /// </summary>
        public virtual Node Clone(bool isCloneChildren)
        {
            Node clone = (Node)MemberwiseClone();
            clone.ParentNode = null;
            return clone;
        }

        internal virtual void SetDocument(Document document)
        {
            Document = document;
        }
    }

    /// <summary>
    /// A node that holds child nodes.
    /// </summary>
    public abstract class CompositeNode : Node
    {
        internal List<Node> Children { get; private set; } = new List<Node>();

        public IEnumerable<Node> ChildNodes => Children.ToList();

        public Node AppendChild(Node newChild)
        {
            newChild.Remove();
            Children.Add(newChild);
            newChild.ParentNode = this;
            return newChild;
        }

        /// <summary>
        /// Puts newChild before refChild, or at the end when refChild is null.
        /// </summary>
        public Node InsertBefore(Node newChild, Node refChild)
        {
            if (refChild == null)
            {
                return AppendChild(newChild);
            }
            int index = Children.IndexOf(refChild);
            if (index < 0)
            {
                throw new ArgumentException("The reference node is not a child of this node.", nameof(refChild));
            }
            newChild.Remove();
            Children.Insert(Children.IndexOf(refChild), newChild);
            newChild.ParentNode = this;
            return newChild;
        }

        /// <summary>
        /// The child nodes of the given type, or all of them for NodeType.Any; a deep search takes
        /// every descendant, depth first.
        /// </summary>
        public IEnumerable<Node> GetChildNodes(NodeType nodeType, bool isDeep)
        {
            IEnumerable<Node> nodes = isDeep ? Descendants() : Children;
            return nodes.Where(node => nodeType == NodeType.Any || node.NodeType == nodeType).ToList();
        }

        public void RemoveAllChildren()
        {
            foreach (Node child in Children)
            {
                child.ParentNode = null;
            }
            Children.Clear();
        }

        public override string GetText()
        {
            return string.Concat(Children.Select(child => child.GetText()));
        }

        public override Node Clone(bool isCloneChildren)
        {
            CompositeNode clone = (CompositeNode)base.Clone(isCloneChildren);
            clone.Children = new List<Node>();
            if (isCloneChildren)
            {
                foreach (Node child in Children)
                {
                    clone.AppendChild(child.Clone(true));
                }
            }
            return clone;
        }

        internal override void SetDocument(Document document)
        {
            base.SetDocument(document);
            foreach (Node child in Children)
            {
                child.SetDocument(document);
            }
        }

        /// <summary>
        /// This node's descendants, depth first, in document order.
        /// </summary>
        internal IEnumerable<Node> Descendants()
        {
            foreach (Node child in Children)
            {
                yield return child;
                if (child is CompositeNode composite)
                {
                    foreach (Node descendant in composite.Descendants())
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A piece of text with one formatting.
    /// </summary>
    public class Run : Node
    {
        public Run(Document doc, string text)
        {
            Document = doc;
            Text = text ?? string.Empty;
        }

        public override NodeType NodeType => NodeType.Run;

        public string Text { get; set; }

        public override string GetText()
        {
            return Text;
        }
    }

    /// <summary>
    /// The text of a node and its descendants; Replace changes the text of the runs it spans.
    /// </summary>
    public class Range
    {
        private readonly Node _node;

        internal Range(Node node)
        {
            _node = node;
        }

        public string Text => _node.GetText();

        /// <summary>
        /// Replaces every occurrence of pattern in the node's runs with replacement and gives the
        /// number replaced. An occurrence spanning several runs is written into the first of them.
        /// </summary>
        public int Replace(string pattern, string replacement)
        {
            if (string.IsNullOrEmpty(pattern))
            {
                return 0;
            }
            List<Run> runs = _node is Run run
                ? new List<Run> { run }
                : (_node as CompositeNode)?.Descendants().OfType<Run>().ToList() ?? new List<Run>();
            int count = 0;
            int from = 0;
            while (true)
            {
                string text = string.Concat(runs.Select(r => r.Text));
                int start = text.IndexOf(pattern, from, StringComparison.Ordinal);
                if (start < 0)
                {
                    return count;
                }
                int end = start + pattern.Length;
                int offset = 0;
                bool written = false;
                foreach (Run current in runs)
                {
                    int runStart = offset;
                    int runEnd = offset + current.Text.Length;
                    offset = runEnd;
                    if (runEnd <= start || runStart >= end)
                    {
                        continue;
                    }
                    string before = start > runStart ? current.Text.Substring(0, start - runStart) : string.Empty;
                    string after = end < runEnd ? current.Text.Substring(end - runStart) : string.Empty;
                    current.Text = before + (written ? string.Empty : replacement) + after;
                    written = true;
                }
                count++;
                from = start + (replacement ?? string.Empty).Length;
            }
        }
    }

    /// <summary>
    /// Page measures are in points (1/72 in).
    /// </summary>
    public class PageSetup
    {
        public bool DifferentFirstPageHeaderFooter { get; set; }
        public bool OddAndEvenPagesHeaderFooter { get; set; }

        internal object Clone()
        {
            return MemberwiseClone();
        }

        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public Orientation Orientation { get; set; }
        public double PageHeight { get; set; }
        public double PageWidth { get; set; }
    }

    public class Section : CompositeNode
    {
        public override NodeType NodeType => NodeType.Section;

        public PageSetup PageSetup { get; private set; } = new PageSetup();

        public HeaderFooterCollection HeadersFooters => new HeaderFooterCollection(this);

        public override Node Clone(bool isCloneChildren)
        {
            Section clone = (Section)base.Clone(isCloneChildren);
            clone.PageSetup = (PageSetup)PageSetup.Clone();
            return clone;
        }
    }

    public class Paragraph : CompositeNode
    {
        public override NodeType NodeType => NodeType.Paragraph;

        public Section ParentSection => ParentNode as Section;

        /// <summary>
        /// A paragraph's text ends with a paragraph break.
        /// </summary>
        public override string GetText()
        {
            return base.GetText() + "\r";
        }
    }

    /// <summary>
    /// A header or footer of a section, holding paragraphs.
    /// </summary>
    public class HeaderFooter : CompositeNode
    {
        public HeaderFooter(Document doc, HeaderFooterType headerFooterType)
        {
            Document = doc;
            HeaderFooterType = headerFooterType;
        }

        public override NodeType NodeType => NodeType.HeaderFooter;

        public HeaderFooterType HeaderFooterType { get; }

        public bool IsHeader => HeaderFooterType == HeaderFooterType.HeaderEven
            || HeaderFooterType == HeaderFooterType.HeaderPrimary
            || HeaderFooterType == HeaderFooterType.HeaderFirst;

        public IEnumerable<Paragraph> Paragraphs => Children.OfType<Paragraph>().ToList();
    }

    /// <summary>
    /// The headers and footers of one section: a view over the section's HeaderFooter children.
    /// </summary>
    public class HeaderFooterCollection : IEnumerable<HeaderFooter>
    {
        private readonly Section _section;

        internal HeaderFooterCollection(Section section)
        {
            _section = section;
        }

        /// <summary>
        /// The header or footer of the given type, or null when the section has none.
        /// </summary>
        public HeaderFooter this[HeaderFooterType headerFooterType] =>
            this.FirstOrDefault(headerFooter => headerFooter.HeaderFooterType == headerFooterType);

        public int Count => this.Count();

        public void Add(Node node)
        {
            if (!(node is HeaderFooter))
            {
                throw new ArgumentException("Only a header or footer can be added.", nameof(node));
            }
            _section.AppendChild(node);
        }

        public void Clear()
        {
            foreach (HeaderFooter headerFooter in this.ToList())
            {
                headerFooter.Remove();
            }
        }

        public IEnumerator<HeaderFooter> GetEnumerator()
        {
            return _section.Children.OfType<HeaderFooter>().ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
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

        public Document(Stream stream, LoadOptions loadOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public IEnumerable<Section> Sections => _children.OfType<Section>();

        public Section FirstSection => Sections.FirstOrDefault();

        /// <summary>
        /// A deep or shallow copy of a node of another document, made a node of this one.
        /// </summary>
        public Node ImportNode(Node srcNode, bool isImportChildren)
        {
            Node imported = srcNode.Clone(isImportChildren);
            imported.SetDocument(this);
            return imported;
        }

        /// <summary>
        /// The nodes a path selects; the stand-in reads only "//Name", every node of that type
        /// anywhere in the document.
        /// </summary>
        public IEnumerable<Node> SelectNodes(string xpath)
        {
            const string anywhere = "//";
            if (xpath == null || !xpath.StartsWith(anywhere) || xpath.IndexOfAny(new[] { '/', '[', '@' }, anywhere.Length) >= 0)
            {
                throw new NotSupportedException("The Aspose.Words stand-in selects only \"//Name\" paths.");
            }
            string name = xpath.Substring(anywhere.Length);
            return _children.SelectMany(child => new[] { child }.Concat((child as CompositeNode)?.Descendants() ?? Enumerable.Empty<Node>()))
                .Where(node => node.NodeType.ToString() == name)
                .ToList();
        }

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
