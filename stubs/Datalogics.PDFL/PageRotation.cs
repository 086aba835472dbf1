// Stand-in for Datalogics.PDFL.PageRotation: a page's rotation in degrees, under both sets of names.
namespace Datalogics.PDFL
{
    public enum PageRotation
    {
        Rotate0 = 0,
        Rotate90 = 90,
        Rotate180 = 180,
        Rotate270 = 270,
        TopLeft = Rotate0,
        Clockwise = Rotate90,
        UpsideDown = Rotate180,
        Counterclockwise = Rotate270,
        None = Rotate0,
    }
}
