namespace Meldanix.Common.Forms
{
    public class UnityFormDataAdapter
    {
    }
}
