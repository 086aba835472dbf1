// Stand-in for Datalogics.PDFL.RenderIntent: the rendering intent a colour conversion action matches (callers give it as a number).
namespace Datalogics.PDFL
{
    public enum RenderIntent
    {
    }
}
