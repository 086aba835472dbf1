namespace Meldanix.Common.Forms
{
    public class UnityScriptReference
    {
    }
}
