namespace Meldanix.Common.Core.Keywords
{
    public interface IKeywordPackageCallback
    {
    }
}
