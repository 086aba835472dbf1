// Stand-in for Datalogics.PDFL.ColorConvertActions: one colour conversion rule (which objects and colour spaces it matches, and what it does to them).
namespace Datalogics.PDFL
{
    public class ColorConvertActions
    {
        public ColorConvertObjAttrs MustMatchAnyAttrs { get; set; }
        public ColorConvertCSpaceType MustMatchAnyCSAttrs { get; set; }
        public RenderIntent IntentToMatch { get; set; }
        public ColorConvertActionType Action { get; set; }
        public ColorProfile ConvertProfile { get; set; }
        public bool EmbedColorProfile { get; set; }
    }
}
