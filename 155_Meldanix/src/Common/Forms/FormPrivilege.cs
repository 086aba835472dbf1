namespace Meldanix.Common.Forms
{
    public class FormPrivilege
    {
    }
}
