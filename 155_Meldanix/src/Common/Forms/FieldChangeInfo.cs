namespace Meldanix.Common.Forms
{
    public class FieldChangeInfo
    {
    }
}
