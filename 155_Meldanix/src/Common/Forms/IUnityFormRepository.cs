namespace Meldanix.Common.Forms
{
    public interface IUnityFormRepository
    {
    }
}
