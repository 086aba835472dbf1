namespace Meldanix.Common.Forms.Services
{
    public class StoreFormResult
    {
    }
}
