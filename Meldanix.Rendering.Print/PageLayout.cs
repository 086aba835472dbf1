/*
 * Builds the layout of one output page in pixels. The page is split into margins, an optional
 * header and footer strip, and a content area, and that content area is divided into a Rows by
 * Columns grid of cell rectangles, separated by gutters. Margins come from GetMargins and can be
 * mirrored on odd pages in duplex mode. CellRects are added in the order set by FlowDirection, so
 * a consumer that fills cells in list order follows that flow. Debug draws all of these regions
 * onto a blank canvas page so the layout can be checked by eye.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Rendering.Print
{
    public sealed class PageLayout
    {
        private readonly OutputSettings _settings;
        
        /// <summary>
        /// List of cell areas
        /// </summary>
        public IList<Rectangle> CellRects { get; } = new List<Rectangle>();

        public PageLayout(OutputSettings settings, Canvas canvas, Context context)
        {
            // A null settings object is replaced by defaults, so _settings is always set for the
            // rest of the class.
            _settings = settings ?? new OutputSettings();

            // Rows and Columns are divisors in the cell size calculation below, so zero or
            // negative values are rejected here.
            if (_settings.Rows <= 0)
            {
                throw new ArgumentOutOfRangeException("settings.Rows", "Rows must be 1 or more");
            }

            if (_settings.Columns <= 0)
            {
                throw new ArgumentOutOfRangeException("settings.Columns", "Columns must be 1 or more");
            }

            PageSize = _settings.PageSize;

            // Account for gutter between pages
            var gv = ToPixel(_settings.GutterVertical);
            var gh = ToPixel(_settings.GutterHorizontal);

            // PageSize supplies Measurement values, which are converted to pixels at
            // _settings.Dpi; the page origin is always at 0,0.
            PageRect = Rectangle.FromLTRB(0, 0, ToPixel(PageSize.GetWidth()), ToPixel(PageSize.GetHeight()));

            // Calculate the margins. Sometimes there are extra margins in a duplex mode for the inside edge of a page.
            var margins = GetMargins(context.PageIndex);
            // The body is the page with the margins chosen for this page index taken off.
            BodyRect = Rectangle.FromLTRB(
                ToPixel(margins.MarginLeft),
                ToPixel(margins.MarginTop),
                PageRect.Right - ToPixel(margins.MarginRight),
                PageRect.Bottom - ToPixel(margins.MarginBottom));

            // Find the header rectangle
            HeaderRect = Rectangle.FromLTRB(
                BodyRect.Left,
                BodyRect.Top,
                BodyRect.Right,
                BodyRect.Top + ToPixel(_settings.Header?.GetHeight(canvas, context, BodyRect.Width, _settings.Dpi)));

            // Find the footer rectangle
            FooterRect = Rectangle.FromLTRB(
                BodyRect.Left,
                BodyRect.Bottom - ToPixel(_settings.Footer?.GetHeight(canvas, context, BodyRect.Width, _settings.Dpi)),
                BodyRect.Right,
                BodyRect.Bottom);

            // As in CellLayout, a positive height means the Header exists, so FirstPageOnly can be
            // read safely; pages after index 0 get an empty header.
            if (HeaderRect.Height > 0 && context.PageIndex > 0 && _settings.Header.FirstPageOnly)
            {
                HeaderRect = Rectangle.FromLTRB(BodyRect.Left, BodyRect.Top, BodyRect.Right, BodyRect.Top);
            }

            if (FooterRect.Height > 0 && context.PageIndex > 0 && _settings.Footer.FirstPageOnly)
            {
                FooterRect = Rectangle.FromLTRB(BodyRect.Left, BodyRect.Bottom, BodyRect.Right, BodyRect.Bottom);
            }

            ContentRect = Rectangle.FromLTRB(
                BodyRect.Left,
                HeaderRect.Bottom,
                BodyRect.Right,
                FooterRect.Top);
            // Half of a gutter is kept between the header and the cells by default: with a 0.5
            // inch gutter at 96 DPI (48 px) and a multiplier of 0.5, the content top moves down 24
            // px.
            if (HeaderRect.Height > 0)
            {
                ContentRect = Rectangle.FromLTRB(
                    ContentRect.Left,
                    ContentRect.Top + (int)(gv * _settings.GutterAtTopAndBottom),
                    ContentRect.Right,
                    ContentRect.Bottom);
            }
            // Mirrors the header case, moving the content bottom up when a footer is present.
            if (FooterRect.Height > 0)
            {
                ContentRect = Rectangle.FromLTRB(
                    ContentRect.Left,
                    ContentRect.Top,
                    ContentRect.Right,
                    ContentRect.Bottom - (int)(gv * _settings.GutterAtTopAndBottom));
            }

            // Calculate the cell width and height
            var wA = (_settings.Columns - 1) * gh;
            var hA = (_settings.Rows - 1) * gv;

            // Space for the gutters is removed first, then the rest is shared out: a content width
            // of 720 px with 2 columns and a 48 px gutter gives (720 - 48) / 2 = 336 px per cell;
            // integer division drops any remainder.
            var width = (ContentRect.Width - wA) / _settings.Columns;
            var height = (ContentRect.Height - hA) / _settings.Rows;

            // Checking the size after division catches both a small page and one with too many
            // rows or columns.
            if (width < 10)
            {
                throw new PageLayoutException("Width cannot be less than 10 pixels");
            }

            if (height < 10)
            {
                throw new PageLayoutException("Height cannot be less than 10 pixels");
            }

            // Create the cell rectangles staggered and tops at the same place
            bool leftRightFlow = _settings.FlowDirection == FlowDirection.TopBottom_LeftRight || _settings.FlowDirection == FlowDirection.LeftRight_TopBottom;
            // The TopBottom flows fill each column from top to bottom before moving to the next
            // column; every other flow value fills each row across before moving down.
            if (_settings.FlowDirection == FlowDirection.TopBottom_LeftRight ||
                _settings.FlowDirection == FlowDirection.TopBottom_RightLeft)
            {
                // Flows that are not left to right start in the rightmost column, so the first
                // cell is at the right edge.
                var x = leftRightFlow ? ContentRect.Left : ContentRect.Right - width;

                for (var c = 0; c < _settings.Columns; c++)
                {
                    var y = ContentRect.Top;

                    for (var r = 0; r < _settings.Rows; r++)
                    {
                        CellRects.Add(new Rectangle(x, y, width, height));
                        y = y + height + gv;
                    }

                    // Steps one cell plus one gutter to the right for left-to-right flows, and the
                    // same distance to the left otherwise.
                    x = x + (width + gh) * (leftRightFlow ? 1 : -1);
                }
            }
            else
            {
                // Row-major branch: y moves down once per row, and x is reset at the start of each
                // row.
                var y = ContentRect.Top;

                for (var r = 0; r < _settings.Rows; r++)
                {
                    var x = leftRightFlow ? ContentRect.Left : ContentRect.Right - width;

                    for (var c = 0; c < _settings.Columns; c++)
                    {
                        CellRects.Add(new Rectangle(x, y, width, height));
                        x = x + (width + gh) * (leftRightFlow ? 1 : -1);
                    }

                    y = y + height + gv;
                }
            }
        }

        private int ToPixel(Measurement val)
        {
            return _settings.ToPixel(val);
        }

        /// <summary>
        ///     The page size (width x height). Default is Letter
        /// </summary>
        public PageSize PageSize { get; set; }

        /// <summary>
        ///     The bounds of the page
        /// </summary>
        public Rectangle PageRect { get; private set; }

        /// <summary>
        ///     The header rectangle where headers are printed
        /// </summary>
        public Rectangle HeaderRect { get; private set; }

        /// <summary>
        ///     The footer rectangle where headers are printed
        /// </summary>
        public Rectangle FooterRect { get; private set; }

        /// <summary>
        ///     The body rectangle available to draw the content
        /// </summary>
        public Rectangle ContentRect { get; private set; }

        /// <summary>
        ///     The body rectangle of the page minus margins, header and footer. If the settings include a gutter, this area does not include the effect of the margins between pages
        /// </summary>
        public Rectangle BodyRect { get; private set; }

        /// <summary>
        /// Draws the layout on a blank page: body margins as lines across the whole page, header
        /// and footer edges, content edges, the header and footer text, and each cell outlined with
        /// its 1-based number in CellRects order.
        /// </summary>
        public void Debug(Canvas canvas, Context context, string font)
        {
            // Font sizes are given for 96 DPI and scaled by this ratio, so at 192 DPI the 11-point
            // label font becomes 22.
            var dpiRatio = _settings?.Dpi / 96;
            canvas.BlankPage(PageRect.Width, PageRect.Height, "");
            canvas.SetFont(font, (int)(11 * dpiRatio), 0);
            canvas.SetBrush(0, 1);
            canvas.SetPen(12237498, 1, 1);
            canvas.MoveTo(BodyRect.Left, 0);
            canvas.LineTo(BodyRect.Left, PageRect.Height);

            canvas.MoveTo(BodyRect.Right, 0);
            canvas.LineTo(BodyRect.Right, PageRect.Height);

            canvas.MoveTo(0, BodyRect.Top);
            canvas.LineTo(PageRect.Width, BodyRect.Top);

            canvas.MoveTo(0, BodyRect.Bottom);
            canvas.LineTo(PageRect.Width, BodyRect.Bottom);

            canvas.SetPen(38143, 1, 1);

            canvas.MoveTo(ContentRect.Left, HeaderRect.Bottom);
            canvas.LineTo(ContentRect.Right, HeaderRect.Bottom);

            canvas.MoveTo(ContentRect.Left, FooterRect.Top);
            canvas.LineTo(ContentRect.Right, FooterRect.Top);

            canvas.SetPen(32526, 1, 1);

            canvas.MoveTo(ContentRect.Left, ContentRect.Top);
            canvas.LineTo(ContentRect.Right, ContentRect.Top);

            canvas.MoveTo(ContentRect.Left, ContentRect.Bottom);
            canvas.LineTo(ContentRect.Right, ContentRect.Bottom);

            // Uses the placeholder words when no header or footer is configured, or when GetText
            // returns null.
            TextRect(canvas, HeaderRect, _settings.Header?.GetText(context) ?? "Header");
            TextRect(canvas, FooterRect, _settings.Footer?.GetText(context) ?? "Footer");

            var i = 0;
            foreach (var r in CellRects)
            {
                canvas.SetPen(16748367, 1, 1);
                canvas.SetBrush(0, 0);
                canvas.Rect(r);
                canvas.SetFont(font, (int)(30 * dpiRatio), 0);
                TextRect(canvas, r, string.Format("{0}", i + 1));
                i++;
            }
        }

        /// <summary>
        /// Centres the text in the rectangle using the canvas's current font metrics.
        /// </summary>
        private void TextRect(Canvas canvas, Rectangle rect, string text)
        {
            // Collapsed or empty rectangles, such as a header hidden after the first page, get no
            // text.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }

            var textWidth = canvas.TextWidth(text);
            var textHeight = canvas.TextHeight(text);
            canvas.TextOut(rect.Left + (int)((rect.Width - textWidth) / 2.0), rect.Top + (int)((rect.Height - textHeight) / 2.0), text);
        }

        /// <summary>
        /// Picks the margins for a page: the configured ones, mirrored only on odd page indexes in
        /// duplex mode.
        /// </summary>
        private Margins GetMargins(long pageIndex)
        {
            var margin = new Margins(_settings.MarginTop, _settings.MarginBottom, _settings.MarginLeft, _settings.MarginRight);

            // A PageIndex of -1 (the Context default) gives -1 % 2 == -1 in C#, so it gets the
            // unmirrored margins like an even page.
            if (_settings.MarginDuplexType != MarginDuplex.Simplex && pageIndex % 2 == 1)
            {
                if (_settings.MarginDuplexType == MarginDuplex.HorizontalDuplex)
                {
                    margin = new Margins(_settings.MarginTop, _settings.MarginBottom, _settings.MarginRight,
                        _settings.MarginLeft);
                }
                else if (_settings.MarginDuplexType == MarginDuplex.VerticalDuplex)
                {
                    // Vertical duplex swaps top with bottom as well as left with right.
                    margin = new Margins(_settings.MarginBottom, _settings.MarginTop, _settings.MarginRight,
                        _settings.MarginLeft);
                }
                else
                {
                    // Any duplex value other than the two handled above is rejected on odd pages
                    // instead of quietly using unmirrored margins.
                    throw new NotImplementedException($"There is no implementation for enum value {_settings.MarginDuplexType}");
                }
            }

            return margin;
        }
    }
}
