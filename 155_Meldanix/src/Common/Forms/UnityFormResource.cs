namespace Meldanix.Common.Forms
{
    public class UnityFormResource
    {
    }
}
