/*
 * Lists pitch values; DEFAULT_PITCH, FF_DONTCARE and Default all equal zero.
 */
namespace Meldanix.Drawing;

public enum FontPitch
{
    DEFAULT_PITCH = 0,
    FIXED_PITCH = 1,
    VARIABLE_PITCH = 2,
    FF_DONTCARE = 0,
    Default = DEFAULT_PITCH,
}
