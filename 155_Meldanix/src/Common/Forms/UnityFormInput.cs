namespace Meldanix.Common.Forms
{
    public class UnityFormInput
    {
    }
}
