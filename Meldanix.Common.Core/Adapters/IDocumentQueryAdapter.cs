namespace Meldanix.Common.Core.Adapters
{
    public interface IDocumentQueryAdapter
    {
    }
}
