/*
 * Builds import processor data access adapters for a named data source. It either creates the
 * matching context from that name or uses a context the caller passes in.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class DocumentImportProcessorDataAccessAdapterFactory : IDocumentImportProcessorDataAccessFactory
  {
    public IDocumentImportProcessorDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, DocumentImportProcessorContext.Create(dataSourceName));
    }

    public IDocumentImportProcessorDataAccess Create(string dataSourceName, IDocumentImportProcessorContext context)
    {
      return new DocumentImportProcessorDataAccessAdapter(dataSourceName, context);
    }     
  }
}
