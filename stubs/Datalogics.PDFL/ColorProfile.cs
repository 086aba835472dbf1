// Stand-in for Datalogics.PDFL.ColorProfile: the colour profile a colour conversion action converts to (callers give it as a number).
namespace Datalogics.PDFL
{
    public enum ColorProfile
    {
    }
}
