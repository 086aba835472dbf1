namespace Meldanix.Common.Forms
{
    public class UnityFormInstance
    {
    }
}
