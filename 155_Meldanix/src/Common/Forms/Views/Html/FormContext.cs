namespace Meldanix.Common.Forms.Views.Html
{
    public class FormContext
    {
    }
}
