namespace Meldanix.Common.Forms
{
    public class FormSystemAction
    {
    }
}
