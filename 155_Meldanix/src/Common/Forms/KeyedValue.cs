namespace Meldanix.Common.Forms
{
    public class KeyedValue
    {
    }
}
