namespace Meldanix.Common.Forms
{
    public class FormInstance
    {
    }
}
