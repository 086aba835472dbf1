namespace Meldanix.Common.Core.Html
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
