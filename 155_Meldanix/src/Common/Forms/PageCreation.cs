namespace Meldanix.Common.Forms
{
    public class PageCreation
    {
    }
}
