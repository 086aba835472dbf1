namespace Meldanix.Common.Forms
{
    public class FormPermissionsList
    {
    }
}
