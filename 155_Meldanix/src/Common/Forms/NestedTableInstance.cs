namespace Meldanix.Common.Forms
{
    public class NestedTableInstance
    {
    }
}
