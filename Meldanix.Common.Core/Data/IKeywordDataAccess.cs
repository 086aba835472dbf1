namespace Meldanix.Common.Core.Data
{
    public interface IKeywordDataAccess
    {
    }
}
