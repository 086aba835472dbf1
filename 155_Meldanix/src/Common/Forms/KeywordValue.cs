namespace Meldanix.Common.Forms
{
    public class KeywordValue
    {
    }
}
