namespace Meldanix.Common.Forms.Security
{
    public class Template
    {
    }
}
