namespace Meldanix.Common.Forms
{
    public enum HtmlControlType
    {
        Select,
        Radio,
        CheckBox,
        Other,
        Image
    }
}
