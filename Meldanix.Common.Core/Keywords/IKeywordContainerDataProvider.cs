namespace Meldanix.Common.Core.Keywords
{
    public interface IKeywordContainerDataProvider
    {
    }
}
