namespace Meldanix.Common.Forms
{
    public class FieldValue
    {
    }
}
