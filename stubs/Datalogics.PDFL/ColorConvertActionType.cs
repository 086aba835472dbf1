// Stand-in for Datalogics.PDFL.ColorConvertActionType: what a colour conversion action does (callers give it as a number).
namespace Datalogics.PDFL
{
    public enum ColorConvertActionType
    {
    }
}
