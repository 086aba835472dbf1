namespace Meldanix.Common.Forms
{
    public class TemplateRevisionCacheKey
    {
    }
}
