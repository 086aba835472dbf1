namespace Meldanix.Common.Forms
{
    public class TemplateDetails
    {
    }
}
