/*
 * Lists clip precision values; CLIP_MASK is 15, covering the low four bits.
 */
namespace Meldanix.Drawing;

public enum FontClipPrecision
{
    CLIP_DEFAULT_PRECIS = 0,
    CLIP_CHARACTER_PRECIS = 1,
    CLIP_STROKE_PRECIS = 2,
    CLIP_MASK = 15,
    CLIP_LH_ANGLES = 16,
    CLIP_TT_ALWAYS = 32,
    Default = CLIP_DEFAULT_PRECIS,
}
