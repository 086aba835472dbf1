/*
 * Turns one pool shape from a layout element into SVG inside an XGraphicView. The constructor
 * reads the shape's id, caption, position, size, rotation, z-order and style, falling back to the
 * pool defaults, and then forces the border thickness to 1. AddTo first puts two gradients and a
 * clip path into doc.Defs. It then builds a group holding the outer shape, header, caption,
 * separator and body, and appends that group to doc.GvElements. Every def id and every url(#...)
 * reference comes from the same label manager, so each reference inside the group points at this
 * pool's own defs.
 */
using Meldanix.Common;
using Meldanix.Types;
using System;
using System.Xml.Linq;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
	internal class PoolNode : INode
	{
		/// <summary>
		/// Built from the "P" prefix plus ID, so CreateLabel ids and CreateUrlReference references
		/// always agree for this pool.
		/// </summary>
		private DomLabelManager dlm;

		/// <summary>
		/// Replaces whatever thickness the style gave, and is also subtracted when sizing the
		/// title's trim width.
		/// </summary>
		private const long BORDER_THICKNESS_OVERRIDE = 1;
		private const long TITLE_MARGIN = 3;
		private const long HEADER_HEIGHT = 6;

		public PoolNode(Element element)
		{
			ShapeType = (ShapeTypes)Convert.ToInt64(element["ShapeType"], System.Globalization.CultureInfo.InvariantCulture);
			// Checked before any other field is read, so a non-pool shape fails here and never
			// reaches the geometry code.
			if (ShapeType != ShapeTypes.Pool)
			{
				throw new ArgumentException("The given LifeCycleShape is not of a PoolNode.", "element");
			}

			ID = Convert.ToInt64(element["ID"], System.Globalization.CultureInfo.InvariantCulture);
			Caption = Convert.ToString(element["Caption"], System.Globalization.CultureInfo.InvariantCulture);
			Angle = Convert.ToInt64(element["Angle"], System.Globalization.CultureInfo.InvariantCulture);
			X = Convert.ToInt64(element["X"], System.Globalization.CultureInfo.InvariantCulture);
			Y = Convert.ToInt64(element["Y"], System.Globalization.CultureInfo.InvariantCulture);
			Width = Convert.ToInt64(element["Width"], System.Globalization.CultureInfo.InvariantCulture);
			Height = Convert.ToInt64(element["Height"], System.Globalization.CultureInfo.InvariantCulture);
			ZIndex = Convert.ToInt64(element["ZIndex"], System.Globalization.CultureInfo.InvariantCulture);

			// A missing or non-Element style makes CreateFormatStyle return a copy of
			// Defaults.Pool. The next line therefore changes only this pool's own style object,
			// never the shared default.
			GraphicalStyle = FormatStyle.CreateFormatStyle(element["GfxStyle"] as Element, FormatStyle.Defaults.Pool);
			GraphicalStyle.LineThickness = BORDER_THICKNESS_OVERRIDE;

			dlm = new DomLabelManager("P", ID.ToString()); // id is prefixed with "P", because valid CSS ids can't start with a numeric.
		}

		public void AddTo(XGraphicView doc)
		{
			// Add styling
			doc.Defs.Add(GraphicalStyle.GetFillSVG(dlm.CreateLabel("fill")));

			// Add styling
			doc.Defs.Add(GraphicalStyle.GetHdrFillSVG(dlm.CreateLabel("hdrFill")));

			// Determine these things before we rotate the pool
			double boundsW = 0;
			double boundsH = 0;
			string pTransform = "";

			// Only exact multiples of 90 rotate the pool. Any other angle, including a negative
			// one such as -90 (which stays -90 after %), falls to the unrotated default.
			switch (Angle % 360)
			{
				// Note: negative values due to domRoot flipping Y-axis. We have to compensate here.
				case 90:
					// Example: X=10, Y=20, Width=100, Height=40 gives boundsW=40, boundsH=100 and
					// "rotate(90) translate(20 -110)". A local point (u,v) ends up at (110-v,
					// u+20), so the drawing covers x 10..110 and y 20..60, which is the original
					// box.
					boundsW = Height;
					boundsH = Width;
					pTransform = string.Format(System.Globalization.CultureInfo.InvariantCulture, "rotate(90) translate({0} -{1})", Y, boundsH + X);
					break;
				case 180:
					boundsW = Width;
					boundsH = Height;
					pTransform = string.Format(System.Globalization.CultureInfo.InvariantCulture, "rotate(180) translate(-{0} -{1})", boundsW + X, boundsH + Y);
					break;
				case 270:
					boundsW = Height;
					boundsH = Width;
					pTransform = string.Format(System.Globalization.CultureInfo.InvariantCulture, "rotate(270) translate(-{0} {1})", boundsW + Y, X);
					break;
				// Without rotation, the local frame starts at (X,Y) and width and height keep
				// their meaning.
				default:
					boundsW = Width;
					boundsH = Height;
					pTransform = string.Format(System.Globalization.CultureInfo.InvariantCulture, "translate({0} {1})", X, Y);
					break;
			}

			//Add our clip path
			doc.Defs.Add(new XElement(XGraphicView.NS.SVG + "clipPath",
				new XAttribute("id", dlm.CreateLabel("clip")),
				new XElement(XGraphicView.NS.SVG + "rect",
					new XAttribute("width", boundsW),
					new XAttribute("height", boundsH))));

			//Get the bounds of the dom rect
			XElement pool = new XElement(XGraphicView.NS.SVG + "g", new XAttribute("id", dlm.UniqueID),
				new XAttribute("class", "gv-pool"),
				new XAttribute("transform", pTransform),
				new XAttribute(XGraphicView.NS.GV + "resizehdr", "P"));

			//Add our shape
			pool.Add(new XElement(XGraphicView.NS.SVG + "rect",
				new XAttribute("class", "gv-shape"),
				new XAttribute("clip-path", dlm.CreateUrlReference("clip")),
				new XAttribute("width", boundsW),
				new XAttribute("height", boundsH),
				new XAttribute("fill", dlm.CreateUrlReference("fill")),
				new XAttribute("stroke", FormatStyle.ColorToCSS(GraphicalStyle.LineColor)),
				new XAttribute("stroke-width", GraphicalStyle.LineThickness * 2)));

			//Set up all of our sizes and bounding boxes
			//Node Header Bounding Box
			RectD hdrBB = new RectD(
				GraphicalStyle.LineThickness,
				GraphicalStyle.LineThickness,
				boundsW - GraphicalStyle.LineThickness * 2 /*left/right border*/,
				HEADER_HEIGHT);

			//Node Header Separator
			RectD hdrSepBB = new RectD(
				hdrBB.Left,
				hdrBB.Bottom,
				hdrBB.Width,
				GraphicalStyle.LineThickness * 2); //the first .left and first .right is from the border

			//Node Body
			RectD bodyBB = new RectD(
				hdrSepBB.Left,
				hdrSepBB.Bottom,
				hdrSepBB.Width,
				boundsH - (hdrBB.Height + hdrSepBB.Height + GraphicalStyle.LineThickness * 2));

			//Node Header Descriptor bounding box
			RectD titleBB = new RectD(
				(hdrBB.Left + hdrBB.Right) / 2,
				hdrBB.Bottom - BORDER_THICKNESS_OVERRIDE - TITLE_MARGIN,
				hdrBB.Right - BORDER_THICKNESS_OVERRIDE - TITLE_MARGIN - (hdrBB.Left + TITLE_MARGIN), //There's 2 borders we need to cover
				0);

			//Now add the other visual pieces
			//Add our node header
			pool.Add(new XElement(XGraphicView.NS.SVG + "rect",
				new XAttribute("class", "gv-hdr"),
				new XAttribute("x", hdrBB.X),
				new XAttribute("y", hdrBB.Y),
				new XAttribute("width", hdrBB.Width),
				new XAttribute("height", hdrBB.Height),
				new XAttribute("fill", dlm.CreateUrlReference("hdrFill"))));

			//Add node description
			pool.Add(new XElement(XGraphicView.NS.SVG + "text",
				new XAttribute("class", "gv-name gv-text " + GraphicalStyle.GetFontClasses),
				new XAttribute("x", titleBB.X),
				new XAttribute("y", titleBB.Y),
				new XAttribute("fill", FormatStyle.ColorToCSS(GraphicalStyle.TextColor)),
				new XAttribute("text-anchor", "middle"),
				new XAttribute("font-size", GraphicalStyle.FontSize),
				new XElement(XGraphicView.NS.SVG + "title",
					new XAttribute("class", "gv-name-title"), Caption),
				new XElement(XGraphicView.NS.SVG + "tspan",
					new XAttribute("class", "gv-name-content"), Caption)));

			// Tells the client how wide the centred caption may be before it gets trimmed. The
			// width is the header width minus TITLE_MARGIN on each side and one border.
			pool.Add(new XAttribute(XGraphicView.NS.GV + "trimname", titleBB.Width));

			//Add the separator
			pool.Add(new XElement(XGraphicView.NS.SVG + "rect",
				new XAttribute("class", "gv-sep"),
				new XAttribute("x", hdrSepBB.X),
				new XAttribute("y", hdrSepBB.Y),
				new XAttribute("width", hdrSepBB.Width),
				new XAttribute("height", hdrSepBB.Height),
				new XAttribute("fill", FormatStyle.ColorToCSS(GraphicalStyle.LineColor))));

			// Reuses the body fill gradient from Defs.
			pool.Add(new XElement(XGraphicView.NS.SVG + "rect",
				new XAttribute("class", "gv-body"),
				new XAttribute("x", bodyBB.X),
				new XAttribute("y", bodyBB.Y),
				new XAttribute("width", bodyBB.Width),
				new XAttribute("height", bodyBB.Height),
				new XAttribute("fill", dlm.CreateUrlReference("fill"))));

			// The defs this group references were already added above, so the url(#...) references
			// resolve once both parts are in the document.
			doc.GvElements.Add(pool);
		}


		public long ID { get; private set; }

		public ShapeTypes ShapeType { get; private set; }

		public long X { get; private set; }

		public long Y { get; private set; }

		public long Width { get; private set; }

		public long Height { get; private set; }

		public string Caption { get; private set; }

		public long ZIndex { get; private set; }

		public long Angle { get; private set; }
		/// <summary>
		/// Each pool holds its own instance, so changes made here don't reach other pools.
		/// </summary>
		public FormatStyle GraphicalStyle { get; private set; }
	}
}
