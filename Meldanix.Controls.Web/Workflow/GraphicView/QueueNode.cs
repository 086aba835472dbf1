/*
 * Turns one queue record from the workflow layout into an SVG group for the graphic view. The
 * constructor reads every value from the Element once, through the invariant culture. It also
 * fills in default sizes, decides the display mode, prefixes the count to the name and sets up the
 * style, and no member changes the node's state afterwards. AddTo is the only output path. It adds
 * gradient and clip definitions to the shared Defs and picks one of three shape builders. It then
 * layers the load-balance and monitoring icons on top and appends the group to GvElements. All
 * child coordinates are local to the group, which a translate transform moves to X,Y.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;
using Meldanix.Types;
using System.Xml.Linq;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// Implements INode with one instance per queue. It is built from an Element plus optional
    /// count and monitoring data, and it produces markup only through AddTo.
    /// </summary>
    class QueueNode : INode
    {
        /// <summary>
        /// countInfo may be null, in which case no count prefix is added. monitoringInfo may be
        /// null, which suppresses the monitoring icons. Every field is read through the invariant
        /// culture, so stored numbers parse the same on any server locale.
        /// </summary>
        public QueueNode(Element element, long? countInfo, QueueChartInfo monitoringInfo)
        {
            ID = Convert.ToInt64(element["ID"], ic);
            Name = Convert.ToString(element["Name"], ic);
            ImageID = Convert.ToInt64(element["ImageID"], ic);
            IsLoadBalanced = Convert.ToBoolean(element["IsLoadBalanced"], ic);
            IsLoadBalanceAdmin = Convert.ToBoolean(element["IsLoadBalanceAdmin"], ic);
            HideCount = Convert.ToBoolean(element["HideCount"], ic);

            // Position and size are rounded to whole units before use, so a stored 12.6 becomes 13
            // and the layout arithmetic below starts from integers.
            X = Math.Round(Convert.ToDouble(element["X"], ic));
            Y = Math.Round(Convert.ToDouble(element["Y"], ic));
            Width = Math.Round(Convert.ToDouble(element["Width"], ic));
            // A zero width, including one that rounds to zero such as 0.4, falls back to the 100
            // unit default, so a row without a stored size still renders.
            if (Width == 0)
                Width = DEFAULT_WIDTH;

            // The same rule applies to height: zero becomes 50, which gives the 100 by 50 box used
            // in the worked examples below.
            Height = Math.Round(Convert.ToDouble(element["Height"], ic));
            if (Height == 0)
                Height = DEFAULT_HEIGHT;

            ZIndex = Convert.ToInt64(element["ZIndex"], ic);

            // The shape bits are read independently. When both are set, AddTo tests the diamond
            // first, so the diamond wins over the circle.
            long flags = Convert.ToInt64(element["Flags"], ic);
            IsDiamondShape = flags.IsFlagSet(QueueGraphicalLayoutFlags.DiamondShapeInGraphicalLayout);
            IsCircleShape = flags.IsFlagSet(QueueGraphicalLayoutFlags.CircleShapeInGraphicalLayout);

            // Hidden always wins. A visible queue is Normal when HasRights is true; otherwise it
            // is Disabled if ShowDisabled is set, and Hidden if not. Hidden nodes emit nothing in
            // AddTo, and Disabled ones render without the click handler.
            bool isAdmin = Convert.ToBoolean(element["HasRights"], ic);
            bool isHidden = Convert.ToBoolean(element["Hidden"], ic);
            if (!isHidden)
            {
                if (isAdmin)
                {
                    DisplayMode = LayoutDisplayMode.Normal;
                }
                else
                {
                    bool showDisabled = Convert.ToBoolean(element["ShowDisabled"], ic);
                    DisplayMode = (showDisabled) ? LayoutDisplayMode.Disabled : LayoutDisplayMode.Hidden;
                }
            }
            else
            {
                DisplayMode = LayoutDisplayMode.Hidden;
            }

            // Count is kept even when HideCount is set; only the displayed name loses the prefix.
            // A count of 12 and the name Inbox give (12) Inbox, and that prefixed string is what
            // the title and tspan later show.
            Count = countInfo;
            if (Count != null && !HideCount)
            {
                Name = string.Format(ic, "({0}) {1}", Count, Name);
            }

            MonitoringInfo = monitoringInfo;

            // The GfxStyle value is cast with as, so anything that is not an Element arrives as
            // null alongside the queue defaults. The line thickness is then forced to 1, and every
            // offset in the shape builders depends on that value.
            GraphicalStyle = FormatStyle.CreateFormatStyle(element["GfxStyle"] as Element, FormatStyle.Defaults.Queue);
            GraphicalStyle.LineThickness = BORDER_THICKNESS_OVERRIDE;

            // The label manager is keyed by the prefix Q and this queue's ID. Passing the same
            // label name to CreateLabel and CreateUrlReference is what ties an attribute reference
            // to its def.
            dlm = new DomLabelManager("Q", ID.ToString());
        }

        /// <summary>
        /// Must run after construction, once per document. It writes to two places in doc, Defs and
        /// GvElements, and the defs must exist for the url references inside the group to resolve.
        /// </summary>
        public void AddTo(XGraphicView doc)
        {
            // Returning here, before doc is touched, means a hidden node leaves neither defs nor a
            // group behind.
            if (DisplayMode == LayoutDisplayMode.Hidden)
                return;

            // Both gradients are registered by label. fill is referenced by the outline and the
            // rectangle's body; hdrFill is referenced by the header band in every shape.
            doc.Defs.Add(GraphicalStyle.GetFillSVG(dlm.CreateLabel("fill")));
            doc.Defs.Add(GraphicalStyle.GetHdrFillSVG(dlm.CreateLabel("hdrFill")));

            // The translate places the whole node. Every shape, icon and text position below is
            // computed from 0,0 in node space.
            XElement group = new XElement(XGraphicView.NS.SVG + "g",
                new XAttribute("id", dlm.UniqueID),
                new XAttribute("class", "gv-queue"),
                new XAttribute("transform", string.Format(ic, "translate({0},{1})", X, Y))
            );
            // Exactly one builder runs, and the diamond is checked before the circle. Any node
            // with neither flag gets the rounded rectangle.
            if (IsDiamondShape)
            {
                addToDiamond(doc, group);
            }
            else if (IsCircleShape)
            {
                addToCircle(doc, group);
            }
            else
            {
                addToRectangle(doc, group);
            }
            // Icons are appended after the shape, so in SVG painting order they sit on top of it.
            addLoadBalanceIcon(group, doc.GvDestination);
            addMonitoringIcons(group);

            // Disabled nodes get no onclick and instead an extra gv-disabled class appended to the
            // existing gv-queue class. Normal nodes get the click handler.
            if (DisplayMode != LayoutDisplayMode.Disabled)
            {
                group.Add(new XAttribute("onclick", "gvQueueClicked(evt);"));
            }
            else
            {
                XAttribute cls = group.Attribute("class");
                cls.Value += " gv-disabled";
            }

            // The group is appended last, when it is complete, so GvElements never holds a
            // half-built node.
            doc.GvElements.Add(group);
        }

        /// <summary>
        /// Builds the rounded rectangle. The clip path repeats the outline, so the doubled stroke
        /// loses its outer half and the visible border is exactly LineThickness wide, lying inside
        /// the box. The header, a one-unit separator and the body are then stacked top to bottom
        /// inside that border.
        /// </summary>
        private void addToRectangle(XGraphicView doc, XElement group)
        {
            // Records the shape kind on the group under the GV namespace. Each builder writes its
            // own value: rect, diamond or circle.
            group.Add(new XAttribute(XGraphicView.NS.GV + "resizehdr", "Q rect"));

            //clip the rectangle to have rounded corners
            doc.Defs.Add(new XElement(XGraphicView.NS.SVG + "clipPath",
                new XAttribute("id", dlm.CreateLabel("clip")),
                new XElement(XGraphicView.NS.SVG + "rect",
                    new XAttribute("width", Width),
                    new XAttribute("height", Height),
                    new XAttribute("rx", CORNER_RADIUS_RECTANGLE),
                    new XAttribute("ry", CORNER_RADIUS_RECTANGLE)
                )
            ));

            //base shape
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-shape"),
                new XAttribute("clip-path", dlm.CreateUrlReference("clip")),
                new XAttribute("width", Width),
                new XAttribute("height", Height),
                new XAttribute("rx", CORNER_RADIUS_RECTANGLE),
                new XAttribute("ry", CORNER_RADIUS_RECTANGLE),
                new XAttribute("fill", dlm.CreateUrlReference("fill")),
                new XAttribute("stroke", FormatStyle.ColorToCSS(GraphicalStyle.LineColor)),
                new XAttribute("stroke-width", GraphicalStyle.LineThickness * 2)
            ));

            //calculate positions of all the elements

            RectD hdr = new RectD(
                GraphicalStyle.LineThickness,
                GraphicalStyle.LineThickness,
                Width - 2 * GraphicalStyle.LineThickness,
                HEADER_HEIGHT
            );
            // Worked example for the default 100 by 50 box with the forced 1 unit border, taking
            // Bottom as Y plus Height. hdr is (1,1,98,6), and sep starts at its bottom edge as
            // (1,7,98,1), filled with the line colour.
            RectD sep = new RectD(
                hdr.Left,
                hdr.Bottom,
                hdr.Width,
                GraphicalStyle.LineThickness
            );
            // The body takes whatever height remains: 50 minus (6 + 1 + 2) gives 41 at y 8.
            // Header, separator, body and the two border widths therefore add up to Height.
            RectD body = new RectD(
                sep.Left,
                sep.Bottom,
                sep.Width,
                Height - (hdr.Height + sep.Height + 2 * GraphicalStyle.LineThickness)
            );

            // The text baseline sits 1 + TITLE_MARGIN above the header bottom, which gives (4,3)
            // in the example. Its width, 99 - 1 - 3 - 4 = 91, is the header less a margin on each
            // side and one unit. Its height is never read.
            RectD txt = new RectD(
                hdr.Left + TITLE_MARGIN,
                hdr.Bottom - 1 - TITLE_MARGIN,
                hdr.Right - 1 - TITLE_MARGIN - (hdr.Left + TITLE_MARGIN),
                0
            );

            //header
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-hdr"),
                new XAttribute("x", hdr.X),
                new XAttribute("y", hdr.Y),
                new XAttribute("width", hdr.Width),
                new XAttribute("height", hdr.Height),
                new XAttribute("rx", CORNER_RADIUS_RECTANGLE),
                new XAttribute("ry", CORNER_RADIUS_RECTANGLE),
                new XAttribute("fill", dlm.CreateUrlReference("hdrFill"))
            ));

            //text
            group.Add(new XElement(XGraphicView.NS.SVG + "text",
                new XAttribute("class", "gv-name gv-text " + GraphicalStyle.GetFontClasses),
                new XAttribute("x", txt.X),
                new XAttribute("y", txt.Y),
                new XAttribute("fill", FormatStyle.ColorToCSS(GraphicalStyle.TextColor)),
                new XAttribute("font-size", GraphicalStyle.FontSize),
                new XElement(XGraphicView.NS.SVG + "title", new XAttribute("class", "gv-name-title"), Name), // this element is used to get the DisplayName on the browser side.
                new XElement(XGraphicView.NS.SVG + "tspan", new XAttribute("class", "gv-name-content"), Name)
            ));
            // The width budget for the name, 91 in the example, is stored on the group as the GV
            // trimname attribute. The text elements themselves carry the full name.
            group.Add(new XAttribute(XGraphicView.NS.GV + "trimname", txt.Width));

            //separator
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-sep"),
                new XAttribute("x", sep.X),
                new XAttribute("y", sep.Y),
                new XAttribute("width", sep.Width),
                new XAttribute("height", sep.Height),
                new XAttribute("fill", FormatStyle.ColorToCSS(GraphicalStyle.LineColor))
            ));

            //background
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-body"),
                new XAttribute("x", body.X),
                new XAttribute("y", body.Y),
                new XAttribute("width", body.Width),
                new XAttribute("height", body.Height),
                new XAttribute("rx", CORNER_RADIUS_RECTANGLE),
                new XAttribute("ry", CORNER_RADIUS_RECTANGLE),
                new XAttribute("fill", dlm.CreateUrlReference("fill"))
            ));

            //icon
            if (ImageID > 0)
            {
                // The icon is drawn only for a positive ImageID. It is inset 2 units inside the
                // body, which gives (3,10,94,37) in the example, and is added after the body so it
                // lies over the body fill.
                RectD img = new RectD(
                    body.Left + IMAGE_MARGIN_RECTANGLE,
                    body.Top + IMAGE_MARGIN_RECTANGLE,
                    body.Width - 2 * IMAGE_MARGIN_RECTANGLE,
                    body.Height - 2 * IMAGE_MARGIN_RECTANGLE
                );

                // The href points at the icon handler. The image is stretched into the computed
                // box rather than sized by the server.
                group.Add(new XElement(XGraphicView.NS.SVG + "image",
                    new XAttribute("class", "gv-image"),
                    new XAttribute(XGraphicView.NS.XLINK + "href", getImagePath(ImageID)),
                    new XAttribute("x", img.X),
                    new XAttribute("y", img.Y),
                    new XAttribute("width", img.Width),
                    new XAttribute("height", img.Height)
                ));
            }
        }

        /// <summary>
        /// Builds the diamond. The outline and its clip share one points string, so the border
        /// again shows only inside. The header band is a separate translucent rect over the shape,
        /// and the image is inset far enough to stay clear of the slanted edges.
        /// </summary>
        private void addToDiamond(XGraphicView doc, XElement group)
        {
            // The shape kind is recorded on the group in the same way as in the rectangle builder.
            group.Add(new XAttribute(XGraphicView.NS.GV + "resizehdr", "Q diamond"));

            // points of a diamond shape
            string diamondPoints = string.Format(ic, "{0},{4} {1},{5} {2},{4} {1},{3}", 0, Width / 2, Width, 0, Height / 2, Height);

            // The placeholders {0} to {5} are 0, W/2, W, 0, H/2 and H, so the points run left,
            // bottom, right, top. A 100 by 50 box gives 0,25 50,50 100,25 50,0. The same string is
            // reused for the visible polygon below.
            doc.Defs.Add(new XElement(XGraphicView.NS.SVG + "clipPath",
                new XAttribute("id", dlm.CreateLabel("clip")),
                new XElement(XGraphicView.NS.SVG + "polygon",
                    new XAttribute("points", diamondPoints)
                )
            ));

            // The polygon element defines a closed shape consisting of a set of connected straight line segments.
            group.Add(new XElement(XGraphicView.NS.SVG + "polygon",
                new XAttribute("class", "gv-shape"),
                new XAttribute("clip-path", dlm.CreateUrlReference("clip")),
                new XAttribute("points", diamondPoints),
                new XAttribute("fill", dlm.CreateUrlReference("fill")),
                new XAttribute("stroke", FormatStyle.ColorToCSS(GraphicalStyle.LineColor)),
                new XAttribute("stroke-width", GraphicalStyle.LineThickness * 2)
            ));

            // The header band sits 5 units lower than in the rectangle and spans the full inner
            // width, (1,6,98,6) for the default size. It has no body below it.
            RectD hdr = new RectD(
                GraphicalStyle.LineThickness,
                GraphicalStyle.LineThickness + HEADER_TOP_OFFSET_DIAMOND,
                Width - 2 * GraphicalStyle.LineThickness,
                HEADER_HEIGHT
            );

            // The text gets one extra unit of inset on each side compared with the rectangle. The
            // example gives x 5, baseline 8 and width 99 - 1 - 4 - 5 = 89.
            RectD txt = new RectD(
                hdr.Left + 1 + TITLE_MARGIN,
                hdr.Bottom - 1 - TITLE_MARGIN,
                hdr.Right - 1 - (TITLE_MARGIN + 1) - (hdr.Left + TITLE_MARGIN + 1),
                0
            );

            // The image inset is border plus 20, so 100 by 50 gives (21,21,58,8). A box under 42
            // units high leaves no positive image height.
            if (ImageID > 0)
            {
                RectD img = new RectD(
                    GraphicalStyle.LineThickness + IMAGE_MARGIN_DIAMOND,
                    GraphicalStyle.LineThickness + IMAGE_MARGIN_DIAMOND,
                    Width - 2 * GraphicalStyle.LineThickness - 2 * IMAGE_MARGIN_DIAMOND,
                    Height - 2 * GraphicalStyle.LineThickness - 2 * IMAGE_MARGIN_DIAMOND
                );

                // The image is added before the header rect, so the 0.9-opacity header band paints
                // over it.
                group.Add(new XElement(XGraphicView.NS.SVG + "image",
                    new XAttribute("class", "gv-image"),
                    new XAttribute(XGraphicView.NS.XLINK + "href", getImagePath(ImageID)),
                    new XAttribute("x", img.X),
                    new XAttribute("y", img.Y),
                    new XAttribute("width", img.Width),
                    new XAttribute("height", img.Height)
                ));
            }

            // The header is stroked with its own 1 unit line, so the band stays outlined even
            // though no separator is drawn.
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-hdr"),
                new XAttribute("x", hdr.X),
                new XAttribute("y", hdr.Y),
                new XAttribute("width", hdr.Width),
                new XAttribute("height", hdr.Height),
                new XAttribute("fill", dlm.CreateUrlReference("hdrFill")),
                new XAttribute("fill-opacity", HEADER_FILL_OPACITY),
                new XAttribute("stroke", FormatStyle.ColorToCSS(GraphicalStyle.LineColor)),
                new XAttribute("stroke-width", HEADER_LINE_THICKNESS_DIAMOND)
            ));

            // The text is appended after the header band, so the name paints above both the band
            // and the image.
            group.Add(new XElement(XGraphicView.NS.SVG + "text",
                new XAttribute("class", "gv-name gv-text " + GraphicalStyle.GetFontClasses),
                new XAttribute("x", txt.X),
                new XAttribute("y", txt.Y),
                new XAttribute("fill", FormatStyle.ColorToCSS(GraphicalStyle.TextColor)),
                new XAttribute("font-size", GraphicalStyle.FontSize),
                new XElement(XGraphicView.NS.SVG + "title", new XAttribute("class", "gv-name-title"), Name), // this element is used to get the DisplayName on the browser side.
                new XElement(XGraphicView.NS.SVG + "tspan", new XAttribute("class", "gv-name-content"), Name)
            ));
            // Stores the diamond's narrower name budget, 89 in the example, on the group.
            group.Add(new XAttribute(XGraphicView.NS.GV + "trimname", txt.Width));
        }

        /// <summary>
        /// Builds the ellipse. It follows the diamond's structure with an elliptical outline and
        /// clip, a smaller image inset and its own header stroke constant.
        /// </summary>
        private void addToCircle(XGraphicView doc, XElement group)
        {
            group.Add(new XAttribute(XGraphicView.NS.GV + "resizehdr", "Q circle"));

            // points of a circle shape
            doc.Defs.Add(new XElement(XGraphicView.NS.SVG + "clipPath",
                new XAttribute("id", dlm.CreateLabel("clip")),
                new XElement(XGraphicView.NS.SVG + "ellipse",
                    new XAttribute("cx", Width / 2),
                    new XAttribute("cy", Height / 2),
                    new XAttribute("rx", Width / 2),
                    new XAttribute("ry", Height / 2)
                )
            ));

            // Centre and radii are half the size, so the ellipse touches all four sides of the
            // node box: 100 by 50 gives centre (50,25) and radii 50 and 25. The matching clip
            // keeps only the inner half of the doubled stroke.
            group.Add(new XElement(XGraphicView.NS.SVG + "ellipse",
                new XAttribute("class", "gv-shape"),
                new XAttribute("clip-path", dlm.CreateUrlReference("clip")),
                new XAttribute("cx", Width / 2),
                new XAttribute("cy", Height / 2),
                new XAttribute("rx", Width / 2),
                new XAttribute("ry", Height / 2),
                new XAttribute("fill", dlm.CreateUrlReference("fill")),
                new XAttribute("stroke", FormatStyle.ColorToCSS(GraphicalStyle.LineColor)),
                new XAttribute("stroke-width", GraphicalStyle.LineThickness * 2)
            ));

            // The header band and text box repeat the diamond's arithmetic, including
            // HEADER_TOP_OFFSET_DIAMOND, so diamonds and circles of the same size place the title
            // identically.
            RectD hdr = new RectD(
                GraphicalStyle.LineThickness,
                GraphicalStyle.LineThickness + HEADER_TOP_OFFSET_DIAMOND,
                Width - 2 * GraphicalStyle.LineThickness,
                HEADER_HEIGHT
            );

            RectD txt = new RectD(
                hdr.Left + 1 + TITLE_MARGIN,
                hdr.Bottom - 1 - TITLE_MARGIN,
                hdr.Right - 1 - (TITLE_MARGIN + 1) - (hdr.Left + TITLE_MARGIN + 1),
                0
            );

            if (ImageID > 0)
            {
                // The image inset is border plus 10, which gives (11,11,78,28) for the default
                // size.
                RectD img = new RectD(
                    GraphicalStyle.LineThickness + IMAGE_MARGIN_CIRCLE,
                    GraphicalStyle.LineThickness + IMAGE_MARGIN_CIRCLE,
                    Width - 2 * GraphicalStyle.LineThickness - 2 * IMAGE_MARGIN_CIRCLE,
                    Height - 2 * GraphicalStyle.LineThickness - 2 * IMAGE_MARGIN_CIRCLE
                );

                group.Add(new XElement(XGraphicView.NS.SVG + "image",
                    new XAttribute("class", "gv-image"),
                    new XAttribute(XGraphicView.NS.XLINK + "href", getImagePath(ImageID)),
                    new XAttribute("x", img.X),
                    new XAttribute("y", img.Y),
                    new XAttribute("width", img.Width),
                    new XAttribute("height", img.Height)
                ));
            }

            // The header stroke uses the circle's own constant, so it can be changed apart from
            // the diamond's.
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-hdr"),
                new XAttribute("x", hdr.X),
                new XAttribute("y", hdr.Y),
                new XAttribute("width", hdr.Width),
                new XAttribute("height", hdr.Height),
                new XAttribute("fill", dlm.CreateUrlReference("hdrFill")),
                new XAttribute("fill-opacity", HEADER_FILL_OPACITY),
                new XAttribute("stroke", FormatStyle.ColorToCSS(GraphicalStyle.LineColor)),
                new XAttribute("stroke-width", HEADER_LINE_THICKNESS_CIRCLE)
            ));

            // As in the other builders, the text comes last and paints on top of everything in the
            // shape.
            group.Add(new XElement(XGraphicView.NS.SVG + "text",
                new XAttribute("class", "gv-name gv-text " + GraphicalStyle.GetFontClasses),
                new XAttribute("x", txt.X),
                new XAttribute("y", txt.Y),
                new XAttribute("fill", FormatStyle.ColorToCSS(GraphicalStyle.TextColor)),
                new XAttribute("font-size", GraphicalStyle.FontSize),
                new XElement(XGraphicView.NS.SVG + "title", new XAttribute("class", "gv-name-title"), Name), // this element is used to get the DisplayName on the browser side.
                new XElement(XGraphicView.NS.SVG + "tspan", new XAttribute("class", "gv-name-content"), Name)
            ));
            // Stores the name budget, 89 for the default size as in the diamond, on the group.
            group.Add(new XAttribute(XGraphicView.NS.GV + "trimname", txt.Width));
        }

        /// <summary>
        /// Returns a relative handler URL with the numeric id as the query value. Every caller
        /// passes an id that is greater than zero.
        /// </summary>
        private static string getImagePath(long id)
        {
            return "ImageHandler.ashx?type=QueueIcon&id=" + id;
        }

        /// <summary>
        /// Adds the badge only when both IsLoadBalanced and IsLoadBalanceAdmin are true; otherwise
        /// nothing is added.
        /// </summary>
        private void addLoadBalanceIcon(XElement group, XGraphicView.GvDestinations destination)
        {
            if (IsLoadBalanced && IsLoadBalanceAdmin)
            {
                // Bottom-left corner with a 2 unit inset. With a height of 50, the 20 unit badge
                // sits at (2,28).
                PointD iconPosition = new PointD(
                    LB_MARGIN,
                    Height - LB_SIZE - LB_MARGIN
                );

                XElement ele = new XElement(XGraphicView.NS.SVG + "use",
                    new XAttribute("x", iconPosition.X),
                    new XAttribute("y", iconPosition.Y)
                );

                // The clickable admin variant appears only for an Undefined destination and a
                // Normal node. A Disabled node, or any other destination, gets the plain #gv-lb
                // symbol with no handler. Both variants refer to symbols by fragment id within the
                // document.
                if ((destination == XGraphicView.GvDestinations.Undefined) && (DisplayMode == LayoutDisplayMode.Normal))
                {
                    // The localized string becomes the badge's SVG title, shown as its tooltip.
                    string admString = Strings.GetString("STR_UC_QUEUEADMINISTRATION");
                    ele.Add(new XAttribute(XGraphicView.NS.XLINK + "href", "#gv-lb-admin"),
                        new XAttribute("class", "gv-icon gv-icon-lb gv-icon-lb-admin"),
                        new XAttribute("onclick", "gvLBClicked(evt);"),
                        new XElement(XGraphicView.NS.SVG + "title", admString) // this element is used to get the DisplayName on the browser side.
                    );
                }
                else
                {
                    ele.Add(new XAttribute(XGraphicView.NS.XLINK + "href", "#gv-lb"),
                        new XAttribute("class", "gv-icon gv-icon-lb")
                    );
                }

                group.Add(ele);
            }
        }

        /// <summary>
        /// Draws one icon for a single active check. For several, it draws a summary square plus a
        /// group holding one icon per check on a shared backdrop.
        /// </summary>
        private void addMonitoringIcons(XElement group)
        {
            // Nothing is drawn without monitoring data or when its highest level is None.
            if (MonitoringInfo != null && MonitoringInfo.HighestLevel != QueueChartInfo.Level.None)
            {
                // Bottom-right slot with a 2 unit inset, which is (78,28,20,20) for a 100 by 50
                // box. It mirrors the load-balance badge on the left.
                RectD position = new RectD(
                    Width - MONITORING_SIZE - MONITORING_MARGIN,
                    Height - MONITORING_SIZE - MONITORING_MARGIN,
                    MONITORING_SIZE,
                    MONITORING_SIZE
                );
                // The count covers all four checks, so it ranges from 0 to 4.
                int numberOfNotifications = getNumberOfMonitoringNoficiations(MonitoringInfo);
                // With exactly one active check, its icon is chosen in the order HighWatermark,
                // LowWatermark, DocAge, MaxSum. Any other count goes to the combined form.
                if (numberOfNotifications == 1)
                {
                    if (MonitoringInfo.HighWatermark != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconHighWm(group, position, MonitoringInfo);
                    }
                    else if (MonitoringInfo.LowWatermark != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconLowWm(group, position, MonitoringInfo);
                    }
                    else if (MonitoringInfo.DocAge != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconDocAge(group, position, MonitoringInfo);
                    }
                    else if (MonitoringInfo.MaxSum != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconMaxSum(group, position, MonitoringInfo);
                    }
                }
                else
                {
                    // background
                    group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                        new XAttribute("class", "gv-monitoring-group-bg"),
                        new XAttribute("x", position.X),
                        new XAttribute("y", position.Y),
                        new XAttribute("width", position.Width),
                        new XAttribute("height", position.Height),
                        new XAttribute("rx", MONITORING_ROUNDED_CORNER),
                        new XAttribute("ry", MONITORING_ROUNDED_CORNER),
                        new XAttribute("fill", FormatStyle.ColorToCSS(MonitoringInfo.ConvertToColor(MonitoringInfo.HighestLevel)))
                    ));

                    // overlapping icons
                    group.Add(new XElement(XGraphicView.NS.SVG + "use",
                        new XAttribute(XGraphicView.NS.XLINK + "href", "#gv-monitoring-multiple"),
                        new XAttribute("class", "gv-monitoring gv-monitoring-multiple"),
                        new XAttribute("x", position.X),
                        new XAttribute("y", position.Y)
                    ));

                    // The combined form first draws a summary square, coloured by the highest
                    // level and showing the multiple symbol, at the slot. This group then holds
                    // the individual icons.
                    XElement monitoringIconsGroup = new XElement(XGraphicView.NS.SVG + "g",
                        new XAttribute("class", "gv-monitoring-group")
                    );
                    // Icons are laid out right to left from the slot. Each placed icon moves the
                    // next slot left by its width plus a 1 unit gap, because
                    // MONITORING_ROUNDED_CORNER doubles as the gap. Three checks starting at x 78
                    // land at 78, 57 and 36, and the slot ends at 15.
                    RectD monitoringIconPosition = position;
                    // The fixed order puts MaxSum rightmost and HighWatermark leftmost. Inactive
                    // checks are skipped without leaving a gap.
                    if (MonitoringInfo.MaxSum != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconMaxSum(monitoringIconsGroup, monitoringIconPosition, MonitoringInfo);
                        monitoringIconPosition = new RectD(
                            monitoringIconPosition.X - monitoringIconPosition.Width - MONITORING_ROUNDED_CORNER,
                            monitoringIconPosition.Y,
                            monitoringIconPosition.Width,
                            monitoringIconPosition.Height
                        );
                    }
                    if (MonitoringInfo.DocAge != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconDocAge(monitoringIconsGroup, monitoringIconPosition, MonitoringInfo);
                        monitoringIconPosition = new RectD(
                            monitoringIconPosition.X - monitoringIconPosition.Width - MONITORING_ROUNDED_CORNER,
                            monitoringIconPosition.Y,
                            monitoringIconPosition.Width,
                            monitoringIconPosition.Height
                        );
                    }
                    if (MonitoringInfo.LowWatermark != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconLowWm(monitoringIconsGroup, monitoringIconPosition, MonitoringInfo);
                        monitoringIconPosition = new RectD(
                            monitoringIconPosition.X - monitoringIconPosition.Width - MONITORING_ROUNDED_CORNER,
                            monitoringIconPosition.Y,
                            monitoringIconPosition.Width,
                            monitoringIconPosition.Height
                        );
                    }
                    if (MonitoringInfo.HighWatermark != QueueChartInfo.Level.None)
                    {
                        addMonitoringIconHighWm(monitoringIconsGroup, monitoringIconPosition, MonitoringInfo);
                        monitoringIconPosition = new RectD(
                            monitoringIconPosition.X - monitoringIconPosition.Width - MONITORING_ROUNDED_CORNER,
                            monitoringIconPosition.Y,
                            monitoringIconPosition.Width,
                            monitoringIconPosition.Height
                        );
                    }

                    // After the loop the slot is one step left of the last icon, so its Right plus
                    // the gap is that icon's X. The backdrop then extends 2 units beyond the icons
                    // on every side. With three checks: x = 35 + 1 - 2 = 34, y 26, width 60 + 2 +
                    // 4 = 66, height 24, spanning 34 to 100 around icons from 36 to 98.
                    RectD monitoringIconsBackgroundPosition = new RectD(
                        monitoringIconPosition.Right + MONITORING_ROUNDED_CORNER - MONITORING_OUTER_BORDER_THICKNESS,
                        monitoringIconPosition.Y - MONITORING_OUTER_BORDER_THICKNESS,
                        monitoringIconPosition.Width * numberOfNotifications
                            + (MONITORING_ROUNDED_CORNER * (numberOfNotifications - 1))
                            + (2 * MONITORING_OUTER_BORDER_THICKNESS),
                        monitoringIconPosition.Height + (2 * MONITORING_OUTER_BORDER_THICKNESS)
                    );
                    // AddFirst makes the backdrop the group's first child, so it paints behind the
                    // icons already added.
                    monitoringIconsGroup.AddFirst(new XElement(XGraphicView.NS.SVG + "rect",
                        new XAttribute("class", "gv-monitoring-group-background"),
                        new XAttribute("x", monitoringIconsBackgroundPosition.X),
                        new XAttribute("y", monitoringIconsBackgroundPosition.Y),
                        new XAttribute("width", monitoringIconsBackgroundPosition.Width),
                        new XAttribute("height", monitoringIconsBackgroundPosition.Height),
                        new XAttribute("rx", MONITORING_ROUNDED_CORNER),
                        new XAttribute("ry", MONITORING_ROUNDED_CORNER)
                    ));

                    // The group is added after the summary square, so its icons paint over that
                    // square.
                    group.Add(monitoringIconsGroup);
                }
            }
        }

        /// <summary>
        /// Counts the checks whose level is not None. addMonitoringIcons relies on the result to
        /// choose between the single and combined forms and to size the backdrop.
        /// </summary>
        private static int getNumberOfMonitoringNoficiations(QueueChartInfo monitoringInfo)
        {
            QueueChartInfo.Level[] monitoringLevels = new QueueChartInfo.Level[]
            {
                monitoringInfo.HighWatermark, monitoringInfo.LowWatermark, monitoringInfo.DocAge, monitoringInfo.MaxSum
            };
            return monitoringLevels.Count(level => level != QueueChartInfo.Level.None);
        }

        /// <summary>
        /// Each helper builds a localized tooltip from its check's figures and colours the backdrop
        /// by that check's own level, not the highest. The high watermark uses the shared
        /// WatermarkLevel.
        /// </summary>
        private static void addMonitoringIconHighWm(XElement group, RectD position, QueueChartInfo monitoringInfo)
        {
            string description = Strings.GetString("STR_RC_HIGHWMDESCRIPTION", monitoringInfo.WatermarkLevel);
            addMonitoringIcon(group, "#gv-monitoring-highwm", position, monitoringInfo.ConvertToColor(monitoringInfo.HighWatermark), description);
        }

        /// <summary>
        /// The low watermark uses the same WatermarkLevel argument as the high watermark, with its
        /// own string and symbol.
        /// </summary>
        private static void addMonitoringIconLowWm(XElement group, RectD position, QueueChartInfo monitoringInfo)
        {
            string description = Strings.GetString("STR_RC_LOWWMDESCRIPTION", monitoringInfo.WatermarkLevel);
            addMonitoringIcon(group, "#gv-monitoring-lowwm", position, monitoringInfo.ConvertToColor(monitoringInfo.LowWatermark), description);
        }

        /// <summary>
        /// The document age tooltip takes two values, the count and the level, in that order.
        /// </summary>
        private static void addMonitoringIconDocAge(XElement group, RectD position, QueueChartInfo monitoringInfo)
        {
            string description = Strings.GetString("STR_RC_DOCAGEDESCRIPTION", monitoringInfo.DocAgeCount, monitoringInfo.DocAgeLevel);
            addMonitoringIcon(group, "#gv-monitoring-docage", position, monitoringInfo.ConvertToColor(monitoringInfo.DocAge), description);
        }

        /// <summary>
        /// The maximum-sum tooltip takes the keyword name, its displayed sum and the level.
        /// </summary>
        private static void addMonitoringIconMaxSum(XElement group, RectD position, QueueChartInfo monitoringInfo)
        {
            string description = Strings.GetString("STR_RC_MAXSUMDESCRIPTION", monitoringInfo.KeywordName, monitoringInfo.KeywordSumDisplay, monitoringInfo.KeywordSumLevel);
            addMonitoringIcon(group, "#gv-monitoring-maxsum", position, monitoringInfo.ConvertToColor(monitoringInfo.MaxSum), description);
        }

        /// <summary>
        /// The description is the title of the backdrop square, so the tooltip belongs to the
        /// square under the symbol. The square uses the given colour with small rounded corners.
        /// </summary>
        private static void addMonitoringIcon(XElement group, string id, RectD position, System.Drawing.Color backColor, string description)
        {
            // backdrop with title displaying description
            group.Add(new XElement(XGraphicView.NS.SVG + "rect",
                new XAttribute("class", "gv-monitoring-bg"),
                new XAttribute("x", position.X),
                new XAttribute("y", position.Y),
                new XAttribute("width", position.Width),
                new XAttribute("height", position.Height),
                new XAttribute("rx", MONITORING_ROUNDED_CORNER),
                new XAttribute("ry", MONITORING_ROUNDED_CORNER),
                new XAttribute("fill", FormatStyle.ColorToCSS(backColor)),
                new XElement(XGraphicView.NS.SVG + "title", description)
            ));
            // The symbol is placed at the square's x and y and added after it, so it paints on
            // top.
            group.Add(new XElement(XGraphicView.NS.SVG + "use",
                new XAttribute("class", "gv-monitoring"),
                new XAttribute(XGraphicView.NS.XLINK + "href", id),
                new XAttribute("x", position.X),
                new XAttribute("y", position.Y)
            ));
        }

        /// <summary>
        /// Shared by parsing and by every string.Format, so decimals and coordinates in the markup
        /// use a dot regardless of the server culture.
        /// </summary>
        static CultureInfo ic = CultureInfo.InvariantCulture;

        /// <summary>
        /// Set once in the constructor. It holds the ids for this node's defs and group, and the
        /// references to them.
        /// </summary>
        private DomLabelManager dlm;

        public long ID { get; private set; }
        public string Name { get; private set; }
        public long ImageID { get; private set; }
        /// <summary>
        /// Rounded in the constructor. They become the group's translate offset, not attributes of
        /// the shapes themselves.
        /// </summary>
        public double X { get; private set; }
        public double Y { get; private set; }
        /// <summary>
        /// Never zero after construction because of the defaults, and all shape, icon and
        /// monitoring positions are derived from these two values.
        /// </summary>
        public double Width { get; private set; }
        public double Height { get; private set; }
        public long ZIndex { get; private set; }
        public bool HideCount { get; private set; }
        public string HelpText { get; private set; }
        public FormatStyle GraphicalStyle { get; private set; }
        public bool IsLoadBalanced { get; private set; }
        public bool IsLoadBalanceAdmin{ get; private set; }
        /// <summary>
        /// Null when no count was supplied. It keeps the raw value even when HideCount keeps it out
        /// of Name.
        /// </summary>
        public long? Count { get; private set; }
        public QueueChartInfo MonitoringInfo { get; private set; }

        /// <summary>
        /// Fixed in the constructor. It controls whether AddTo emits anything, whether the click
        /// handler is attached, and whether the load-balance admin variant is used.
        /// </summary>
        public LayoutDisplayMode DisplayMode { get; private set; }
        
        public bool IsDiamondShape { get; private set; }
        public bool IsCircleShape { get; private set; }

        #region Static Fields

        private const double DEFAULT_WIDTH = 100;
        private const double DEFAULT_HEIGHT = 50;
        /// <summary>
        /// Replaces the style's line thickness. The stacking arithmetic in each builder assumes a
        /// border of this width.
        /// </summary>
        private const long BORDER_THICKNESS_OVERRIDE = 1;
        private const long TITLE_MARGIN = 3;
        /// <summary>
        /// Height of the title band in every shape. Text baselines are measured up from its bottom
        /// edge.
        /// </summary>
        private const long HEADER_HEIGHT = 6;
        private const long CORNER_RADIUS_RECTANGLE = 5;
        private const double HEADER_FILL_OPACITY = 0.9;
        private const long HEADER_LINE_THICKNESS_DIAMOND = 1;
        private const long HEADER_LINE_THICKNESS_CIRCLE = 1;
        /// <summary>
        /// Extra drop of the header band from the top. The circle builder also uses this value.
        /// </summary>
        private const long HEADER_TOP_OFFSET_DIAMOND = 5;
        private const long HEADER_TOP_OFFSET_CIRCLE = 5;
        private const long IMAGE_MARGIN_RECTANGLE = 2;
        /// <summary>
        /// The large diamond inset keeps the image inside the narrowing outline. The circle uses 10
        /// and the rectangle 2.
        /// </summary>
        private const long IMAGE_MARGIN_DIAMOND = 20;
        private const long IMAGE_MARGIN_CIRCLE = 10;
        private const long LB_SIZE = 20;
        private const long LB_MARGIN = 2;
        private const long MONITORING_SIZE = 20;
        private const long MONITORING_MARGIN = 2;
        private const long MONITORING_OUTER_BORDER_THICKNESS = 2;
        private const long MONITORING_INNER_BORDER_THICKNESS = 1;
        /// <summary>
        /// Serves both as the corner radius of monitoring squares and as the gap between
        /// neighbouring icons in the combined layout.
        /// </summary>
        private const long MONITORING_ROUNDED_CORNER = 1;
        #endregion
    }
}
