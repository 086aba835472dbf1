namespace Meldanix.Common.Forms
{
    public class ValueFormat
    {
    }
}
