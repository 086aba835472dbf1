namespace Meldanix.Common.Forms
{
    public class UnityFormData
    {
    }
}
