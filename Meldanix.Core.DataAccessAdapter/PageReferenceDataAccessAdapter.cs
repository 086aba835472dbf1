/*
 * Gives callers the page references of a document revision through IPageReferenceDataAccess. The
 * factory builds a PageReferenceContext from the data source name, or takes a context passed in.
 * The adapter forwards each call to that context. On reads it converts pagereference rows into
 * PageReference objects, and on insert it turns the object back into a row.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Text;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
namespace Meldanix.Core.DataAccessAdapter
{
  public class PageReferenceDataAccessAdapterFactory : IPageReferenceDataAccessFactory
  {
    #region IPageReferenceDataAccessFactory Members

    public IPageReferenceDataAccess Create(string dataSourceName)
    {
      // The one-argument overload builds the default context for the same data source, so both
      // overloads end in the same constructor call.
      return Create(dataSourceName, PageReferenceContext.Create(dataSourceName));
    }

    public IPageReferenceDataAccess Create(string dataSourceName, IPageReferenceContext context)
    {
      return new PageReferenceDataAccessAdapter(dataSourceName, context);
    }

    #endregion
  }

  public class PageReferenceDataAccessAdapter : IPageReferenceDataAccess
  {
    /// <summary>
    /// Passed to ConvertTo on every read; the context that runs the queries is held separately.
    /// </summary>
    string _dataSourceName;
    IPageReferenceContext _context;

    public PageReferenceDataAccessAdapter(string dataSourceName, IPageReferenceContext context)
    {
      _dataSourceName = dataSourceName;
      _context = context;
    }

    #region IPageReferenceDataAccess Members

    public DataObjectList<PageReference> GetReferencesForDocument(long docId, long revisionNumber)
    {
      return _context.GetReferencesForDocument(docId, revisionNumber).ConvertTo<pagereference, DataObjectList<PageReference>>(_dataSourceName);
    }

    public void RemoveReferencesForDocument(long docId, long revisionNumber)
    {
      // Removal goes straight to the context with no conversion and no result.
      _context.RemoveReferencesForDocument(docId, revisionNumber);
    }

    public bool Insert(PageReference dataObject)
    {
      return _context.InsertPageReference(dataObject.As<PageReference, pagereference>());
    }
    #endregion
  }
}
