/*
 * Describes one text stamp for PDF pages and turns it into a library Text element for a given
 * page. The stamp holds a format string with page-number variables, an anchor, an offset, and
 * font, color, opacity, scale and rotation settings. A caller fills a Context with the page's
 * numbers, rectangle and rotation, a FontCache and a deferred list, then calls BuildPDFText.
 * BuildPDFText substitutes the variables and splits the text into lines. It can shorten each line
 * to a maximum width, measures it, and positions it inside the page rectangle by anchor. The
 * offset point and the font color are library objects owned by the overlay; they are released by
 * Dispose or when replaced through their private setters.
 */
using System;
using Datalogics.PDFL;


namespace Meldanix.PDF
{
    public class TextOverlay : IDisposable
    {
        /// <summary>
        /// Each anchor combines one horizontal and one vertical TextAlignment flag, so it can be
        /// masked against a single flag, as the constructor does with HCenterAlign.
        /// </summary>
        public enum TextAnchor
        {
            TopLeft = (int)(TextAlignment.TopAlign | TextAlignment.LeftAlign),
            TopCenter = (int)(TextAlignment.TopAlign | TextAlignment.HCenterAlign),
            TopRight = (int)(TextAlignment.TopAlign | TextAlignment.RightAlign),
            Center = (int)(TextAlignment.VCenterAlign | TextAlignment.HCenterAlign),
            BottomLeft = (int)(TextAlignment.BottomAlign | TextAlignment.LeftAlign),
            BottomCenter = (int)(TextAlignment.BottomAlign | TextAlignment.HCenterAlign),
            BottomRight = (int)(TextAlignment.BottomAlign | TextAlignment.RightAlign),
            // Centred on one axis only: vertically at the left edge, or horizontally at the top.
            CenterVertical = (int)(TextAlignment.VCenterAlign | TextAlignment.LeftAlign),
            /// <summary>
            /// CenterHorizontal has the same value as TopCenter, so BuildPDFText's switch places it
            /// through the TopCenter case.
            /// </summary>
            CenterHorizontal = (int)(TextAlignment.TopAlign | TextAlignment.HCenterAlign),

        };

        /// <summary>
        /// Horizontal flags sit in the low four bits and vertical flags in the next four, so one of
        /// each can be combined without overlap.
        /// </summary>
        [Flags]
        public enum TextAlignment
        {
            LeftAlign = 0x1,
            HCenterAlign = 0x2,
            RightAlign = 0x4,
            TopAlign = 0x10,
            VCenterAlign = 0x20,
            BottomAlign = 0x40,
        };

        /// <summary>
        /// The aliases share values with the first three members, so the Occurrence comparisons in
        /// TextOverlayList.ApplyToPage treat both names the same way.
        /// </summary>
        public enum TextOccurrence
        {
            FirstPage = 0,
            EveryPage,
            LastPage,
            // The agenda packet's names: an overlay stamped on every page of its item, or only on
            // the first.
            During = EveryPage,
            AllPages = EveryPage,
            FirstPageOnly = FirstPage,
            // The agenda packet's overlays put before and after a supporting document: on its
            // first and on its last page.
            Before = FirstPage,
            After = LastPage,
            // Every page but the first; no source gives the number.
            AllButFirstPage = 3,
        }

        /// <summary>
        /// Passes red, green and blue straight to the library color constructor; SetFontColor
        /// supplies fractions below 1.
        /// </summary>
        public class Color : global::Datalogics.PDFL.Color
        {
            public Color(Double r, Double g, Double b)
                : base(r, g, b)
            {
            }
        }

        // Enough information to write out a text overlay
        public struct Context
        {
            /// <summary>
            /// This count is zero-based, as ItemTextOverlayList's first-page test shows, but
            /// BuildPDFText writes it into %PD without adding one.
            /// </summary>
            public int _nCurItemPage;           // current page # within an item/packet/doc
            public int _nCurItemTotalPages;     // total num pages in packet
            public int _nCurFragmentPage;       // current page # within a fragment
            public int _nCurFragmentTotalPages; // total num pages in fragment
            /// <summary>
            /// This count is zero-based; BuildPDFText prints it plus one, and
            /// DeferredTextOverlayList groups deferred overlays by it.
            /// </summary>
            public Int32 _nCurPacketPage;       // current page # within the page tree

            /// <summary>
            /// Top and Right serve as page height and width for positioning.
            /// DeferredTextOverlayList.Dispose disposes the rectangle of each deferred context.
            /// </summary>
            public Datalogics.PDFL.Rect _pageRect;     // page rect
            public Datalogics.PDFL.PageRotation _rotation;     // page rotation (needed for proper offset)

            public FontCache _fontCache;

            /// <summary>
            /// Receives overlays whose text needs the total packet page count, which ApplyToPage
            /// cannot supply yet.
            /// </summary>
            public DeferredTextOverlayList _deferredOverlays;
        }

        /// <summary>
        /// The defaults are every page, no width limit, 8-point black Arial and full opacity.
        /// </summary>
        public TextOverlay(String szFormat, TextAnchor anchor)
        {
            _szOverlayText = szFormat;
            Anchor = anchor;
            Occurrence = TextOccurrence.EveryPage;
            MaximumWidth = 0;
            WrapText = false;
            FontName = "Arial";
            FontSize = 8.0;
            FontColor = new Color(0.0, 0.0, 0.0);
            FontOpacity = 1.0;

            // Anchors containing HCenterAlign are TopCenter, Center, BottomCenter and
            // CenterHorizontal. They get offset (0, 5) in hundredths of an inch, and all others
            // get (3, 5). BuildPDFText scales these to (0, 3.6) or (2.16, 3.6) points.
            if ((Anchor & ((TextOverlay.TextAnchor)TextOverlay.TextAlignment.HCenterAlign)) != 0) // center horizontally
            {
                Offset = new Point(0.0, 5.0);
            }
            else // offset from edges by margins
            {
                Offset = new Point(3.0, 5.0);
            }
        }



        /// <summary>
        /// maxwidth is in hundredths of an inch; 0 leaves lines unconstrained.
        /// </summary>
        public TextOverlay(String szFormat, TextAnchor anchor, Int32 maxwidth)
            : this(szFormat, anchor)
        {
            MaximumWidth = maxwidth;

        }


        /// <summary>
        /// The given offset replaces the default one, whose point the Offset setter disposes; from
        /// then on the overlay owns the passed point and disposes it with itself.
        /// </summary>
        public TextOverlay(String szFormat, TextAnchor anchor, Point offset, Int32 maxwidth, Boolean wrap)
            : this(szFormat, anchor)
        {
            MaximumWidth = maxwidth;
            Offset = offset;
            MaximumWidth = maxwidth;
            WrapText = wrap;
        }


        /// <summary>
        /// Only stored here; BuildPDFText adds it to each run's transform, separately from the
        /// page-rotation angle.
        /// </summary>
        public void Rotate(Double d)
        {
            this._rotation = d;
            return;
        }


        /// <summary>
        /// Reads 0xRRGGBB from the low 24 bits and divides each byte by 256, so 0xFF8000 gives
        /// about 0.996, 0.5 and 0. The previous color is disposed before it is replaced.
        /// </summary>
        public void SetFontColor(Int64 fontColor)
        {
            FontColor.Dispose();
            FontColor = new Color((Double)((fontColor >> 16) & 0xFF) / TextOverlay.CONVERT_TO_FRACTIONAL_COLOR, (Double)((fontColor >> 8) & 0xFF) / TextOverlay.CONVERT_TO_FRACTIONAL_COLOR, (Double)((fontColor) & 0xFF) / TextOverlay.CONVERT_TO_FRACTIONAL_COLOR);
        }


        /// <summary>
        /// Values are in hundredths of an inch, like the constructor's offsets, and change the
        /// owned point in place.
        /// </summary>
        public void SetX(Int64 x)
        {
            Offset.H = (Double)x;
        }


        public void SetY(Int64 y)
        {
            Offset.V = (Double)y;
        }


        /// <summary>
        /// Both factors go into each run's transform and into GetTextExtent, and _scaley also sets
        /// the spacing between lines.
        /// </summary>
        public void Scale(Double x, Double y)
        {
            _scalex = x;
            _scaley = y;
        }


        /// <summary>
        /// Only the packet-total variables are tested, case-sensitively, so "&amp;p" alone does not
        /// match. TextOverlayList.ApplyToPage defers overlays that return true so that the total
        /// can be passed in later.
        /// </summary>
        public Boolean ContainsTotalPacketPagesVariable()
        {
            Boolean containsVariable = false;
            if (!String.IsNullOrEmpty(_szOverlayText))
            {
                containsVariable = _szOverlayText.Contains("&P") || _szOverlayText.Contains("%PT");
            }
            return containsVariable;
        }


        //This function returns a disposable object
        public Text BuildPDFText(Context ctx, Int32 totalPacketPages = 0)
        {
            try
            {
                // Comes back empty when the format string is null or empty. The caller owns it and
                // must dispose it, as ApplyToPage does with using.
                var outputText = new Text();

                if (!String.IsNullOrEmpty(_szOverlayText))
                {
                    string adjustedText = _szOverlayText;

                    // replace the various "&" style variables with actual information

                    // documented variables
                    String szFragmentPage = String.Format("{0}", ctx._nCurFragmentPage + 1);
                    // Replace is ordinal and case-sensitive, so &p and &P are distinct variables.
                    // For fragment page 0 of 4, "Page &p of &c" becomes "Page 1 of 4".
                    adjustedText = adjustedText.Replace("&p", szFragmentPage);
                    String szFragmentTotalPages = String.Format("{0}", ctx._nCurFragmentTotalPages);
                    adjustedText = adjustedText.Replace("&c", szFragmentTotalPages);

                    // The packet page is zero-based, so it is printed plus one. The total defaults
                    // to 0, so &P and %PT print "0" unless a caller passes totalPacketPages.
                    String szPacketPage = String.Format("{0}", ctx._nCurPacketPage + 1);
                    adjustedText = adjustedText.Replace("&T", szPacketPage);
                    adjustedText = adjustedText.Replace("%PN", szPacketPage);
                    String szPacketTotalPages = String.Format("{0}", totalPacketPages);
                    adjustedText = adjustedText.Replace("&P", szPacketTotalPages);
                    adjustedText = adjustedText.Replace("%PT", szPacketTotalPages);

                    // Item page and item total are printed as stored, with no plus one.
                    String szItemPackPage = String.Format("{0}", ctx._nCurItemPage);            // packet page of doc
                    adjustedText = adjustedText.Replace("%PD", szItemPackPage);
                    String szItemPackTotalPages = String.Format("{0}", ctx._nCurItemTotalPages);
                    adjustedText = adjustedText.Replace("%PF", szItemPackTotalPages);


                    // The cache keeps this font, so it is not disposed here.
                    Font font = ctx._fontCache.GetFont(FontName);

                    using (var textState = new TextState())
                    {
                        // This TextState and its size are used only for measuring and
                        // constraining. Each drawn run gets a fresh TextState and takes its size
                        // from Scale(FontSize) in its matrix.
                        textState.FontSize = FontSize;
                        // After each line this grows by FontSize times _scaley and is subtracted
                        // from yPos. With 8-point text at scale 1, line two sits 8 points below
                        // line one.
                        double yOffset = 0.0;

                        // Handle page rotation; TextOverlays are implicitly defined relative
                        // portrait page orientations.  i.e. origin in lower left goes to a
                        // rotated origin in lower left, so lower left of page after rotation.
                        //
                        double angle = 0.0;
                        double xOffset = 0.0;
                        double yOffset2 = 0.0;
                        var pageRect = ctx._pageRect;

                        // For 90- and 270-degree pages the rectangle goes through a rotation and a
                        // translation, so the anchor math below works with the rotated width and
                        // height. xOffset and yOffset2 shift the rotated origin.
                        if (ctx._rotation == Datalogics.PDFL.PageRotation.Rotate90)
                        {
                            angle = 90.0;
                            yOffset2 = -ctx._pageRect.Right;
                            using (var xform = new Matrix().Rotate(angle).Translate(0.0, -ctx._pageRect.Top))
                            {
                                pageRect = ctx._pageRect.Transform(xform);
                            }
                        }
                        else if (ctx._rotation == Datalogics.PDFL.PageRotation.Rotate180)
                        {
                            // A half turn keeps the rectangle and only shifts the origin back by
                            // the full width and height.
                            angle = 180.0;
                            xOffset = -ctx._pageRect.Right;
                            yOffset2 = -ctx._pageRect.Top;
                        }
                        else if (ctx._rotation == Datalogics.PDFL.PageRotation.Rotate270)
                        {
                            angle = 270.0;
                            xOffset = -ctx._pageRect.Top;
                            using (var xform = new Matrix().Rotate(angle).Translate(-ctx._pageRect.Right, 0.0))
                            {
                                pageRect = ctx._pageRect.Transform(xform);
                            }
                        }

                        // overlays may parse on CR to allow multiple lines of text

                        var lines = adjustedText.Split('\n');
                        // Lines split on LF only; Trim also removes a CR left over from CRLF,
                        // along with surrounding spaces.
                        foreach (var item in lines)
                        {
                            adjustedText = item.Trim();
                            // constrain text length if it's too long and the user doesn't want it to wrap
                            if (MaximumWidth > 0)
                            {
                                // This runs for every line whatever WrapText holds, since this
                                // method never reads it.
                                adjustedText = ConstrainTextLength(adjustedText, font, textState, MaximumWidth);
                            }


                            // The line width is used only by the centered and right anchors.
                            double xExtent = GetTextExtent(adjustedText, font, textState, _scalex, _scaley);

                            double xPos = 0.0;
                            double yPos = 0.0;

                            Point offsetInPoints;
                            // The offset is stored in hundredths of an inch, and scaling by 0.72
                            // gives points: (300, 50) becomes (216, 36).
                            using (var xform = new Matrix().Scale(HUNDREDTHS_OF_INCH_TO_POINTS, HUNDREDTHS_OF_INCH_TO_POINTS))
                            {
                                offsetInPoints = Offset.Transform(xform);
                            }

                            // Point relative to the unrotated top left corner page origin.
                            //
                            switch (Anchor)
                            {
                                // Top anchors subtract FontSize so that one line of text fits
                                // below the top margin. On a 792-point-high page, TopLeft with the
                                // default offset gives x = 2.16 and y = 792 − 3.6 − 8 = 780.4.
                                case TextAnchor.TopLeft:
                                    xPos = offsetInPoints.H;
                                    yPos = pageRect.Top - offsetInPoints.V - FontSize;
                                    break;
                                case TextAnchor.TopCenter:
                                    xPos = ((pageRect.Right - xExtent) / 2) - offsetInPoints.H;
                                    yPos = pageRect.Top - offsetInPoints.V - FontSize;
                                    break;
                                case TextAnchor.TopRight:
                                    xPos = pageRect.Right - xExtent - offsetInPoints.H;
                                    yPos = pageRect.Top - offsetInPoints.V - FontSize;
                                    break;
                                // Center halves the space left after the line width and font size,
                                // then adds the offset, so positive offsets move the text right
                                // and up.
                                case TextAnchor.Center:
                                    xPos = ((pageRect.Right - xExtent) / 2) + offsetInPoints.H;
                                    yPos = ((pageRect.Top - FontSize) / 2) + offsetInPoints.V;
                                    break;
                                case TextAnchor.CenterVertical:
                                    xPos = offsetInPoints.H;
                                    yPos = ((pageRect.Top - FontSize) / 2) + offsetInPoints.V;
                                    break;
                                // Bottom anchors use the offset's vertical value directly as y.
                                case TextAnchor.BottomCenter:
                                    xPos = ((pageRect.Right - xExtent) / 2) - offsetInPoints.H;
                                    yPos = offsetInPoints.V;
                                    break;
                                case TextAnchor.BottomLeft:
                                    xPos = offsetInPoints.H;
                                    yPos = offsetInPoints.V;
                                    break;
                                // Any anchor value not listed is placed like BottomRight.
                                default:
                                case TextAnchor.BottomRight:
                                    xPos = pageRect.Right - xExtent - offsetInPoints.H;
                                    yPos = offsetInPoints.V;
                                    break;
                            }


                            // draw string at xPos, yPos

                            using (var gstate = new GraphicState())
                            {
                                // Fill color and opacity are set for each line; the overlay keeps
                                // ownership of FontColor.
                                gstate.FillColor = FontColor;

                                using (var egstate = new ExtendedGraphicState())
                                {
                                    egstate.OpacityForOtherThanStroking = FontOpacity;
                                    gstate.ExtendedGraphicState = egstate;

                                    // Chain order: page rotation, then the line position and the
                                    // rotation origin shift. Next, Scale(FontSize) makes a glyph
                                    // height of 1 equal FontSize points, followed by the overlay's
                                    // own rotation and scale.
                                    using (var xform = new Matrix().
                                            Rotate(angle).
                                            Translate(xPos, (yPos - yOffset)).
                                            Translate(xOffset, yOffset2).
                                            Scale(FontSize, FontSize).       // initial height = 1 point
                                            Rotate(_rotation).
                                            Scale(_scalex, _scaley))
                                    {
                                        // Each trimmed line becomes one run in the same Text
                                        // element.
                                        using (var tr = new TextRun(adjustedText, font, gstate, new TextState(), xform))
                                        {
                                            outputText.AddRun(tr);
                                        }
                                    }

                                    // increment yPos for next iteration
                                    yOffset += FontSize * _scaley;
                                }
                            }
                        }
                    }

                }

                return outputText;
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Measures the line's advance with an identity matrix and compares it with maxwidth × 72 /
        /// 100 points, so 200 gives 144. While the line is too wide, it is cut at its last space
        /// and "..." is appended. For example, "Board meeting minutes" becomes "Board meeting..."
        /// and then "Board...". When no space remains the loop stops, and the line is returned even
        /// if it is still too wide.
        /// </summary>
        private String ConstrainTextLength(String szText, Font f, TextState ts, Int64 maxwidth)
        {
            try
            {
                string szTmpText = szText;

                using (var gstate = new GraphicState())
                using (var matrix = new Matrix())
                {
                    // left and right margins specified by maxwidth
                    // get text width -- must fit in specified margins
                    double width = (Double)(maxwidth) * 72.0 / 100.0;
                    double extent = 0.0;

                    while (true)
                    {
                        using (var text = new Text())
                        using (var tr = new TextRun(szTmpText, f, gstate, ts, matrix))
                        {
                            text.AddRun(tr);
                            using (var advance = text.GetAdvanceForTextRun(0))
                            {
                                extent = advance.H;

                                if (extent > width)
                                {
                                    // The appended "..." contains no space, so each pass removes
                                    // one more word before it.
                                    Int32 lastSpace = szTmpText.LastIndexOf(' ');

                                    if (lastSpace < 0) // no characters left to remove 
                                    {
                                        break;
                                    }

                                    szTmpText = szTmpText.Substring(0, lastSpace);  // remove last space and all following chars 
                                    szTmpText = szTmpText + "...";
                                }
                                else break; // string is 'acceptable'
                            }
                        }
                    }
                }


                return szTmpText;
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }

        }


        /// <summary>
        /// This is the divisor applied to each byte component in SetFontColor.
        /// </summary>
        private static readonly Single CONVERT_TO_FRACTIONAL_COLOR = 256.0f;

        /// <summary>
        /// Measures the text as one run, with the overlay's scaling in its matrix, and multiplies
        /// the advance by _scalex; only the horizontal advance is returned.
        /// </summary>
        private Double GetTextExtent(String szText, Font f, TextState ts, Double _scalex, Double _scaley)
        {
            try
            {
                Double extent = 0.0;

                using (var gstate = new GraphicState())
                using (var matrix1 = new Matrix())
                using (var matrix2 = matrix1.Scale(_scalex, _scaley))   // apply horiz/vert. scaling according to _scalex & _scaley
                using (var tr = new TextRun((String)szText, f, gstate, ts, matrix2))
                {
                    extent = tr.Advance * _scalex;
                }

                return extent;
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        #region Resource Management

        //
        // PATTERN 3
        //
        // Batch disposable members must all be IDisposable.
        //

        // Propagate disposal of disposable members.
        public void Dispose()
        {
            // Call our helper method.
            // Specifying true for the first argument indicates that we are disposing of outstanding members.
            //
            Dispose(true);

            // Tell the CLR that the Finalize method doesn't have to be called.
            GC.SuppressFinalize(this);
        }

        // Helper method that propagates the Dispose to member variables.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._isDisposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_offset != null)
                    {
                        // Offset and font color are the overlay's only owned library objects;
                        // fonts belong to the cache and runs are disposed where they are built.
                        _offset.Dispose();

                    }

                    if (_fontColor != null)
                    {
                        _fontColor.Dispose();

                    }
                }
                // This flag is set even when disposing is false, so any later call does nothing.
                this._isDisposed = true;
            }
        }

        #endregion
        
        /// <summary>
        /// Changing Anchor later does not change the offset the constructor chose for the original
        /// anchor.
        /// </summary>
        public TextAnchor Anchor { get; set; }
        public TextOccurrence Occurrence { get; set; }
        /// <summary>
        /// The value is in hundredths of an inch; 0 or less disables shortening.
        /// </summary>
        public Int32 MaximumWidth { get; set; }
        public Boolean WrapText { get; set; }
        public String FontName { get; set; }
        /// <summary>
        /// The size is in points; it is also the line spacing at scale 1 and the height subtracted
        /// for top and centered anchors.
        /// </summary>
        public Double FontSize { get; set; }
        /// <summary>
        /// Applied as each run's fill opacity; the constructor sets it to 1.
        /// </summary>
        public Double FontOpacity { get; set; }
        private String _szOverlayText;
        /// <summary>
        /// Degrees for the overlay's own rotation; it stays 0 unless Rotate is called.
        /// </summary>
        private Double _rotation;

        // Note that the expected units are hundredths of an inch
        //
        private Point _offset;
        /// <summary>
        /// The setter disposes the previous point when a different one is assigned, so assigning a
        /// point makes the overlay its owner.
        /// </summary>
        private Point Offset
        {
            get { return _offset; }
            set
            {
                if (_offset != null && _offset != value)
                {
                    _offset.Dispose();
                    
                }

                _offset = value;
            }
        }

        private Color _fontColor = null;
        /// <summary>
        /// The setter follows the same ownership rule as Offset.
        /// </summary>
        private Color FontColor
        {
            get { return _fontColor; }
            set
            {
                if (_fontColor != null && _fontColor != value)
                {
                    _fontColor.Dispose();

                }

                _fontColor = value;
            }
        }

        private Boolean _isDisposed;
        //
        // End PATTERN 3
        //
        
        private Double _scalex = 1.0;
        /// <summary>
        /// Both factors default to 1, so measuring and drawing stay unscaled until Scale is called.
        /// </summary>
        private Double _scaley = 1.0;

        /// <summary>
        /// 72 points per inch divided by 100.
        /// </summary>
        private const Double HUNDREDTHS_OF_INCH_TO_POINTS = 0.72;  // 72 points per 100 hundredths of an inch


    }
}
