namespace Meldanix.Common.Forms
{
    public enum HtmlControlType
    {
        Select,
        Radio,
        CheckBox,
        Other,
        Image,
        // Every input element, whatever its type (HTMLUtil.GetKeywordTypesForHtmlForm).
        Input,
        // The disconnected core's name for Input.
        INPUT = Input,
        // Every form control.
        All
    }
}
