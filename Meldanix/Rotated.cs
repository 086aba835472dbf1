/*
 * Names rotation choices as a plain int enumeration with 19 distinct consecutive values, 0 through
 * 18, and no aliases.
 */
namespace Meldanix
{
    /// <summary>
    /// Rotation in degrees.
    /// </summary>
    public enum Rotated
    {
        degrees0 = 0,
        /// <summary>
        /// The stored number is a step index, not degrees: degrees90 is 1 and degrees270 is 3.
        /// </summary>
        degrees90 = 1,
        degrees180 = 2,
        degrees270 = 3,
        degrees360 = 4,
        CCW = 5,
        CW = 6,
        CW_180 = 7,
        CW_270 = 8,
        CW_90 = 9,
        Flip = 10,
        Full = 11,
        None = 12,
        Normal = 13,
        Rotate180Right = 14,
        Rotate270Right = 15,
        Rotate360Right = 16,
        Rotate90Right = 17,
        UpRight = 18,
    }
}
