namespace Meldanix.Common.Forms
{
    public class FormDataMapper
    {
    }
}
