/*
 * Works out the regions of a single grid cell on a printed page, in pixels at the output DPI. The
 * constructor takes the cell's destination rectangle as the body, reserves a header strip at its
 * top and a footer strip at its bottom from the content settings, and leaves the rest as the
 * content area. All rectangles are fixed once construction ends; ToPixel only converts
 * measurements for that one calculation.
 */
using System.Drawing;

namespace Meldanix.Rendering.Print
{
  public sealed class CellLayout
  {
    private readonly OutputSettings _outputSettings;

    public Size Size { get; private set; }

    /// <summary>
    ///     The header rectangle where headers are printed
    /// </summary>
    public Rectangle HeaderRect { get; private set; }

    /// <summary>
    ///     The footer rectangle where headers are printed
    /// </summary>
    public Rectangle FooterRect { get; private set; }

    /// <summary>
    ///     The body rectangle of the sheet
    /// </summary>
    public Rectangle BodyRect { get; private set; }

    public Rectangle ContentRect { get; private set; }

    /// <summary>
    ///     Constructor
    /// </summary>
    public CellLayout(OutputSettings outputSettings, ContentPageSettings contentSettings, Canvas canvas, Context context, Rectangle dest)
    {
      _outputSettings = outputSettings;
      Size = dest.Size;
      BodyRect = dest;
      // A missing header gives a null height, which ToPixel turns into 0, so HeaderRect becomes a
      // zero-height strip at the body's top.
      HeaderRect = Rectangle.FromLTRB(
        BodyRect.Left,
        BodyRect.Top,
        BodyRect.Right,
        BodyRect.Top + ToPixel(contentSettings.Header?.GetHeight(canvas, context, BodyRect.Width, outputSettings.Dpi)));

      FooterRect = Rectangle.FromLTRB(
        BodyRect.Left,
        BodyRect.Bottom - ToPixel(contentSettings.Footer?.GetHeight(canvas, context, BodyRect.Width, outputSettings.Dpi)),
        BodyRect.Right,
        BodyRect.Bottom);

      // A positive height means Header was not null, so reading FirstPageOnly here cannot
      // dereference null; on every page after index 0 the header collapses to zero height.
      if (HeaderRect.Height > 0 && context.PageIndex > 0 && contentSettings.Header.FirstPageOnly)
      {
        HeaderRect = Rectangle.FromLTRB(BodyRect.Left, BodyRect.Top, BodyRect.Right, BodyRect.Top);
      }

      if (FooterRect.Height > 0 && context.PageIndex > 0 && contentSettings.Footer.FirstPageOnly)
      {
        FooterRect = Rectangle.FromLTRB(BodyRect.Left, BodyRect.Bottom, BodyRect.Right, BodyRect.Bottom);
      }

      // Content fills the space between the header's bottom and the footer's top, so a collapsed
      // header or footer gives that space back to the content.
      ContentRect = Rectangle.FromLTRB(
        BodyRect.Left,
        HeaderRect.Bottom,
        BodyRect.Right,
        FooterRect.Top);

    }

    /// <summary>
    /// A null measurement counts as 0 pixels, and the fractional part is truncated by the int cast.
    /// </summary>
    private int ToPixel(Measurement val)
    {
      if (val == null)
      {
        return 0;
      }

      return (int)val.ToPixel(_outputSettings.Dpi);
    }
  }
}
