namespace Meldanix.Drawing;

/// <summary>
/// Members have no explicit values, so changing their order changes any value that has already been
/// stored.
/// </summary>
public enum RedactionFlavor
{
    Bitmap,
    MarkupHighlight,
    MarkupEllipse,
    MarkupArrow,
    MarkupText,
    MarkupRevision,
    MarkupLine,
    RedactionBlack,
    RedactionWhite,
    ColorRectangle,
    CheckMark,
    FreeHand,
    Annotation,
    FillInBlack,
    FillInWhite,
    Highlight,
    Markup,
    None,
    Plain,
    Redaction,
    StampImage,
    StampText,
    Text,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Freehand = 23,
    Pushpin = 24,
    Stamp = 25,

    // The canvas markup converter's names for the kinds above: a line, a revision stamp, an
    // ellipse, an arrow, a check mark, a rectangle, and a plain bitmap (redactions, signatures).
    FreehandLine = MarkupLine,
    RevisionStamp = MarkupRevision,
    Ellipse = MarkupEllipse,
    Arrow = MarkupArrow,
    Checkmark = CheckMark,
    Rectangle = ColorRectangle,
    Normal = Bitmap,

    // The Canvas document service's redaction kinds: a line, under its name above; an
    // automatic image, inline text, and a stamp of field values take unused numbers.
    Line = MarkupLine,
    AutoImage = 26,
    InlineText = 27,
    StampFields = 28,
  }
