namespace Meldanix.Common.Forms
{
    public class UnityForm
    {
    }
}
