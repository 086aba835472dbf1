#pragma warning disable CS1591
namespace Meldanix.WorkView
{
    /// <summary>
    /// CSS Text Align
    /// </summary>
    public enum CSSTextAlign
    {
        /// <summary>
        /// Zero is None, meaning no alignment is set, rather than left alignment.
        /// </summary>
        None = 0,
        Left = 1,
        Right = 2,
        Center = 3,
        Justify = 4,
        // The other names and CSS keywords the WorkView component style lists offer (120).
        Justified = Justify,
        Start = 5,
        Unset = 6,
        Inherit = 7,
        Blank = None,

        // The names 120's components give the alignments above.
        Empty = Blank,
        NOT_SET = Blank,
        LEFT_ALIGNED = Left,
        RIGHT_ALIGNED = Right,
        CENTERED = Center,
        JUSTIFY = Justify,
    }
}
