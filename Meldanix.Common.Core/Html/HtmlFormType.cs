/*
 * Five HTML form kinds, numbered 0 to 4 in declaration order, with CustomQueryForm as the default.
 */
namespace Meldanix.Common.Core.Html
{
    public enum HtmlFormType
    {
        CustomQueryForm,
        HtmlDocument,
        EventForm,
        EdmsForm,
        EdmsFormTemplate
    }
}
