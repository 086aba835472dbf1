namespace Meldanix.Common.Forms.Themes
{
    public class Theme
    {
    }
}
