/*
 * Lists the four ways MergeImage can combine a source image: Copy, Or, And or Xor.
 */
namespace Meldanix.Drawing;

public enum ImageOperation
{
    Copy = 0,
    Or = 1,
    And = 2,
    Xor = 3,
}
