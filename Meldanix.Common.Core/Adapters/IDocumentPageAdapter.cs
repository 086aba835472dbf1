namespace Meldanix.Common.Core.Adapters
{
    public interface IDocumentPageAdapter
    {
    }
}
