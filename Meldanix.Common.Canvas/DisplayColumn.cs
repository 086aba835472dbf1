namespace Meldanix.Common.Canvas
{
    public class DisplayColumn
    {
    }
}
