namespace Meldanix.Common.Forms
{
    public interface IKeywordTypeProviderDataAccess
    {
    }
}
