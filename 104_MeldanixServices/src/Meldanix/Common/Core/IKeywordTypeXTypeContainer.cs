namespace Meldanix.Common.Core
{
    public interface IKeywordTypeXTypeContainer
    {
    }
}
