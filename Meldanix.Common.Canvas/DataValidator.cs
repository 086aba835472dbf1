namespace Meldanix.Common.Canvas
{
    public class DataValidator
    {
    }
}
