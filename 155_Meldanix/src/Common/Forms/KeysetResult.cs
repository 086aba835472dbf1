namespace Meldanix.Common.Forms
{
    public class KeysetResult
    {
    }
}
