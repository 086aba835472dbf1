/*
 * Turns one stored transition record into SVG markup for a workflow graphic view. The constructor
 * reads IDs, sides, bend offsets and style from an Element and resolves both end queues from the
 * supplied queue list. AddTo then asks ConnectorLayoutHandler for the connector's points and
 * appends one SVG group to the XGraphicView's GvElements. The group holds the connector line, an
 * arrowhead at the target and, when TwoWay is set, a second arrowhead at the source. Every number
 * is parsed and written with the invariant culture, so SVG coordinates always use '.' as the
 * decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Meldanix.Types;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    internal class TransitionNode : INode
    {
        /// <summary>
        /// Builds the node from a record whose entries are all read as 64-bit integers, except
        /// GfxStyle, which is read as a nested Element.
        /// </summary>
        public TransitionNode(Element element, IEnumerable<QueueNode> queues)
        {
            ID = Convert.ToInt64(element["ID"], ic);
            ZIndex = Convert.ToInt64(element["ZIndex"], ic);
            long fromQueueID = Convert.ToInt64(element["FromQueueID"], ic);
            // FirstOrDefault leaves FromQueue null when no queue has this ID; AddTo reads
            // FromQueue.DisplayMode without a check, and the same applies to ToQueue below.
            FromQueue = queues.FirstOrDefault(queue => queue.ID == fromQueueID);
            // The stored side is read as a long and narrowed to int before the enum cast.
            SourceSide = (ConnectorSide)(int)(Convert.ToInt64(element["SourceSide"], ic));
            long toQueueID = Convert.ToInt64(element["ToQueueID"], ic);
            ToQueue = queues.FirstOrDefault(queue => queue.ID == toQueueID);
            TargetSide = (ConnectorSide)(int)(Convert.ToInt64(element["TargetSide"], ic));
            BendOffset1 = Convert.ToInt64(element["BendOffset1"], ic);
            BendOffset2 = Convert.ToInt64(element["BendOffset2"], ic);
            BendOffset3 = Convert.ToInt64(element["BendOffset3"], ic);
            // The 'as' cast gives null when the GfxStyle entry is not an Element;
            // FormatStyle.Defaults.Transition is passed alongside it.
            GraphicalStyle = FormatStyle.CreateFormatStyle(element["GfxStyle"] as Element, FormatStyle.Defaults.Transition);
            // A newly built transition draws one arrowhead; callers use the public TwoWay setter
            // before AddTo to get a second arrowhead at the source end.
            TwoWay = false;

            // Its UniqueID becomes the id attribute of the SVG group written in AddTo.
            dlm = new DomLabelManager("T", ID.ToString());
        }

        public void AddTo(XGraphicView doc)
        {
            // Nothing is written when either end queue is hidden, so no connector points at an
            // invisible queue.
            if (FromQueue.DisplayMode == LayoutDisplayMode.Hidden || ToQueue.DisplayMode == LayoutDisplayMode.Hidden)
            {
                return;
            }

            ConnectorLayoutData data = ConnectorLayoutHandler.GetConnectorLayout(this);

            var color = FormatStyle.ColorToCSS(GraphicalStyle.LineColor);
            // Every part of the transition goes into one group, so the line and its arrowheads
            // share the id and the gv-transition class.
            var transition = new XElement(XGraphicView.NS.SVG + "g",
                                          new XAttribute("id", dlm.UniqueID), new XAttribute("class", "gv-transition"));
            var transitionPath = GetConnectorSvgPathString(data);
            transition.Add(new XElement(XGraphicView.NS.SVG + "path",
                                        new XAttribute("d", GetConnectorSvgPathString(data)),
                                        new XAttribute("fill", "none"),
                                        new XAttribute("stroke", color),
                                        new XAttribute("stroke-width", GraphicalStyle.LineThickness)));
            // The tip sits at OriginalTargetPosition, and the head points along the direction from
            // TargetPosition to that tip.
            var leftArrowPath = GetArrowSvgPathString(HEAD_LENGTH, HEAD_ANGLE, data.TargetPosition, data.OriginalTargetPosition);
            transition.Add(new XElement(XGraphicView.NS.SVG + "path",
                                        new XAttribute("d", leftArrowPath),
                                        new XAttribute("fill", color),
                                        new XAttribute("stroke", color),
                                        new XAttribute("stroke-width", GraphicalStyle.LineThickness)));
            if (TwoWay)
            {
                // Same arrowhead shape as the target head, with its tip at OriginalSourcePosition.
                var rightArrowPath = GetArrowSvgPathString(HEAD_LENGTH, HEAD_ANGLE, data.SourcePosition, data.OriginalSourcePosition);
                transition.Add(new XElement(XGraphicView.NS.SVG + "path",
                                        new XAttribute("d", rightArrowPath),
                                        new XAttribute("fill", color),
                                        new XAttribute("stroke", color),
                                        new XAttribute("stroke-width", GraphicalStyle.LineThickness)));
            }

            // Appending to GvElements places the group inside the view's drawing group, after
            // anything added earlier.
            doc.GvElements.Add(transition);
        }

        /// <summary>
        /// Builds an SVG path through data.Points. The first point is a move, the last is a
        /// straight line, and each point in between is either a plain corner or a rounded one. A
        /// corner is rounded only when both segments next to it are longer than LeadOutLength in
        /// the right direction.
        /// </summary>
        private static string GetConnectorSvgPathString(ConnectorLayoutData data)
        {
            StringBuilder builder = new StringBuilder();
            // Points[0] is read without a count check, so the layout needs at least one point;
            // with exactly one, the path is a lone move.
            builder.AppendFormat(ic, "M {0} {1}", data.Points[0].X, data.Points[0].Y);
            for (int i = 1; i < data.NumPoints; i++)
            {
                PointD curr = data.Points[i - 1], next = data.Points[i];
                // Reaching the final point with a plain line keeps the end exact where the target
                // arrowhead is drawn.
                if (i == data.NumPoints - 1)
                {
                    // At the end, there's nothing left to curve, so we can just draw a straight line to where we always wanted to go
                    builder.AppendFormat(ic, " L {0} {1}", next.X, next.Y);
                }
                else
                {
                    // Curve to the position right near the current point:
                    PointD after = data.Points[i + 1];

                    // Number of pixels to space away from path origin/destination for transition curves.
                    // This value should not be bigger than (curveOffset + (<min queue width, height>/2))
                    double curveOffset = 5;
                    // This value should be equal to or greater than the arrow head length.
                    // It defines the minimum straight segment from where a path bends towards the arrow head
                    double LeadOutLength = HEAD_LENGTH;

                    // Between each segment, we can look at the two segments on either side.
                    // If we see two segments going different directions, we can curve between.
                    // But if we just have a wiggle between two segments going the same directions,
                    //   we don't need that wiggle at all -- we can just draw a straight line to the turn point

                    bool hasPreviousTurn = curr.X < next.X; // Previous heading right
                    bool isFollowingFreeTurn =
                        curr.Y < next.Y; // Previous heading down, and following not required to continue right
                    bool inRightDownTurn = false;

                    bool nextHasPreviousTurn = curr.X > next.X;
                    bool nextIsFollowingFreeTurn = curr.Y > next.Y;
                    bool inLeftUpTurn = false;

                    bool followingContinuesLeft = next.X > after.X;
                    bool followingContinuesUp = next.Y > after.Y;
                    bool inUpRightTurn = false;

                    bool followingContinuesRight = next.X < after.X;
                    bool followingContinuesDown = next.Y < after.Y;

                    // Both points stay at their default unless a branch matches, and they are only
                    // written when a branch has also set one of the three flags.
                    PointD curveLocation = default(PointD);
                    PointD enterLocation = default(PointD);
                    // Only the first matching branch runs, and each branch sets exactly one flag.
                    // Example: curr (0,0), next (100,0), after (100,50) matches here; 90 > 0 and
                    // 10 < 50 set the flag, so curveLocation is (95,0) and enterLocation is
                    // (100,5). Three points in a straight line match no branch and fall through to
                    // a plain line.
                    if (hasPreviousTurn && followingContinuesDown)
                    {
                        // Right, then down (continues down):
                        inRightDownTurn = next.X - LeadOutLength > curr.X && next.Y + LeadOutLength < after.Y;
                        curveLocation = new PointD(next.X - curveOffset, next.Y);
                        enterLocation = new PointD(next.X, next.Y + curveOffset);
                    }
                    else if (hasPreviousTurn && followingContinuesUp)
                    {
                        // Right, then up:
                        inRightDownTurn = next.X - LeadOutLength > curr.X && next.Y - LeadOutLength > after.Y;
                        curveLocation = new PointD(next.X - curveOffset, next.Y);
                        enterLocation = new PointD(next.X, next.Y - curveOffset);
                    }
                    else if (isFollowingFreeTurn && followingContinuesLeft)
                    {
                        // Down, then left (continues left):
                        inRightDownTurn = next.X - LeadOutLength > after.X && next.Y - LeadOutLength > curr.Y;
                        curveLocation = new PointD(next.X, next.Y - curveOffset);
                        enterLocation = new PointD(next.X - curveOffset, next.Y);
                    }
                    else if (isFollowingFreeTurn && followingContinuesRight)
                    {
                        // Down, then right:
                        inRightDownTurn = next.X + LeadOutLength < after.X && next.Y - LeadOutLength > curr.Y;
                        curveLocation = new PointD(next.X, next.Y - curveOffset);
                        enterLocation = new PointD(next.X + curveOffset, next.Y);
                    }
                    else if (nextHasPreviousTurn && followingContinuesUp)
                    {
                        // Left, then up (continues up):
                        inLeftUpTurn = next.X + LeadOutLength < curr.X && next.Y - LeadOutLength > after.Y;
                        curveLocation = new PointD(next.X + curveOffset, next.Y);
                        enterLocation = new PointD(next.X, next.Y - curveOffset);
                    }
                    else if (nextHasPreviousTurn && followingContinuesDown)
                    {
                        // Left, then down
                        inLeftUpTurn = next.X + LeadOutLength < curr.X && next.Y + LeadOutLength < after.Y;
                        curveLocation = new PointD(next.X + curveOffset, next.Y);
                        enterLocation = new PointD(next.X, next.Y + curveOffset);
                    }
                    else if (nextIsFollowingFreeTurn && followingContinuesLeft)
                    {
                        // Up, then left (continues left)
                        inUpRightTurn = next.X - LeadOutLength > after.X && next.Y + LeadOutLength < curr.Y;
                        curveLocation = new PointD(next.X, next.Y + curveOffset);
                        enterLocation = new PointD(next.X - curveOffset, next.Y);
                    }
                    else if (nextIsFollowingFreeTurn && followingContinuesRight)
                    {
                        // Up, then right
                        inUpRightTurn = next.X + LeadOutLength < after.X && next.Y + LeadOutLength < curr.Y;
                        curveLocation = new PointD(next.X, next.Y + curveOffset);
                        enterLocation = new PointD(next.X + curveOffset, next.Y);
                    }

                    // Also: check if the following actually moves enough to justify doing a fancy turn. If it's just straight at the end, don't curve it:

                    if (inRightDownTurn || inLeftUpTurn || inUpRightTurn)
                    {
                        // For the example this writes " L 95 0 C 95 0, 100 0, 100 5": a line that
                        // stops 5 short of the corner, then a cubic curve with control points
                        // (95,0) and the corner itself, ending 5 past the corner. The next step's
                        // line starts from that end point.
                        builder.AppendFormat(ic, " L {0} {1} C {0} {1}, {2} {3}, {4} {5}", curveLocation.X,
                                             curveLocation.Y, next.X, next.Y, enterLocation.X, enterLocation.Y);
                    }
                    else
                    {
                        // With a short segment, for example after (100,8) where 10 < 8 fails, the
                        // corner is drawn sharp at next.
                        builder.AppendFormat(ic, " L {0} {1}", next.X, next.Y);
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns a closed triangle whose tip is pTo. Its two back corners lie arrowLength behind
        /// the tip, each turned by arrowAngle to one side of the line from pFrom to pTo.
        /// </summary>
        private static string GetArrowSvgPathString(double arrowLength, double arrowAngle, PointD pFrom, PointD pTo)
        {
            // If pFrom equals pTo, Atan2(0,0) returns 0 and the head points along +X.
            double cartesianAngle = Math.Atan2(pTo.Y - pFrom.Y, pTo.X - pFrom.X);

            // Example: pFrom (0,0), pTo (10,0), length 10, angle π/8 give pLeft ≈ (0.76, 3.83) and
            // pRight ≈ (0.76, -3.83).
            PointD pLeft = new PointD(pTo.X - arrowLength * Math.Cos(cartesianAngle - arrowAngle),
                                      pTo.Y - arrowLength * Math.Sin(cartesianAngle - arrowAngle));
            PointD pRight = new PointD(pTo.X - arrowLength * Math.Cos(cartesianAngle + arrowAngle),
                                       pTo.Y - arrowLength * Math.Sin(cartesianAngle + arrowAngle));

            return string.Format(ic, "M {0} {1} L {2} {3} L {4} {5} Z",
                                 pLeft.X, pLeft.Y, pTo.X, pTo.Y, pRight.X, pRight.Y);
        }

        public long ID { get; private set; }
        public long ZIndex { get; private set; }
        public QueueNode FromQueue { get; private set; }
        public ConnectorSide SourceSide { get; private set; }
        public QueueNode ToQueue { get; private set; }
        public ConnectorSide TargetSide { get; private set; }
        public long BendOffset1 { get; private set; }
        public long BendOffset2 { get; private set; }
        public long BendOffset3 { get; private set; }
        public FormatStyle GraphicalStyle { get; private set; }
        /// <summary>
        /// The only property with a public setter; it is read only by AddTo.
        /// </summary>
        public bool TwoWay { get; set; }

        private DomLabelManager dlm;

        /// <summary>
        /// Used both to parse the record values and to format path numbers, so the output does not
        /// depend on the server culture.
        /// </summary>
        private static readonly CultureInfo ic = CultureInfo.InvariantCulture;

        /// <summary>
        /// Half the opening of the arrowhead, so its two sides are 45° apart in total.
        /// </summary>
        private const double HEAD_ANGLE = Math.PI / 8;
        /// <summary>
        /// Also serves as the connector's LeadOutLength, so corners are not rounded unless both
        /// segments are longer than the arrowhead.
        /// </summary>
        private const double HEAD_LENGTH = 10;
    }
}
