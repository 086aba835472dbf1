/*
 * An XDocument whose root is an SVG element. The constructor adds an empty defs element, then the
 * gv-elements group that drawing nodes such as TransitionNode append to. The chosen destination is
 * kept for callers.
 */
using System;
using System.Xml.Linq;
using System.Web;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// An ability to programmatically build graphic views of Meldanix workflows and export them to SVGs.
    /// </summary>
    public class XGraphicView : XDocument
    {
        /// <summary>
        /// SVG and XLINK are XML namespaces; GV is a plain string, not an XNamespace.
        /// </summary>
        public static class NS
        {
            public static readonly XNamespace SVG = "http://www.w3.org/2000/svg";
            public static readonly XNamespace XLINK = "http://www.w3.org/1999/xlink";
            public static readonly String GV = "wfgv_";
        }

        public enum GvDestinations
        {
            Workflow,
            StatusView,
            Undefined,
        }

        // Build the basic SVG element and keep it at the root
        public XGraphicView(GvDestinations destination)
        {
            // Root is null until this element is added, so it has to come before the Defs and
            // GvElements steps below.
            Add(new XElement(NS.SVG + "svg",
                            new XAttribute("class", "gv-svg"),
                            new XAttribute(XNamespace.Xmlns + "xlink", NS.XLINK),
                            new XAttribute("draggable", "false"),
                            new XAttribute("version", "1.1"),
                            new XAttribute("baseProfile", "full")));

            // Defs is added before GvElements, so definitions come first in document order.
            Defs = new XElement(NS.SVG + "defs");
            Root.Add(Defs);

            GvElements = new XElement(NS.SVG + "g", new XAttribute("class", "gv-elements"));

            Root.Add(GvElements);

            GvDestination = destination;
        }

        public XElement Defs { get; private set; }
        public XElement GvElements { get; private set; }

        public GvDestinations GvDestination { get; private set; }
    }
}
