namespace Meldanix.Common.Forms
{
    public class HTMLDocument
    {
    }
}
