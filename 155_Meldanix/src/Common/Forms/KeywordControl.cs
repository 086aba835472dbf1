namespace Meldanix.Common.Forms
{
    public class KeywordControl
    {
    }
}
