namespace Meldanix.Common.Forms
{
    public class DatasetValueProvider
    {
    }
}
