/*
 * Extends the core context with a data context and a document type provider.
 */
namespace Meldanix.Common.Core.API
{
    public interface ICommonCoreContext : Meldanix.ICoreContext
    {
        Meldanix.Common.Core.Data.ICoreDataContext DataContext { get; }
        Meldanix.IDocumentTypeProvider DocumentTypeProvider { get; }
    }
}
