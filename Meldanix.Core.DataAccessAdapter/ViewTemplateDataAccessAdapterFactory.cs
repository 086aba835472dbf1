/*
 * Builds view template adapters; the single-argument overload derives a context from the data
 * source name and passes it to the overload that takes one.
 */
using Meldanix.Core.DICOM.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Logging;

namespace Meldanix.Core.DataAccessAdapter
{
  /// <summary>
  /// Creates view template adapters for a named data source.
  /// </summary>
  public class ViewTemplateDataAccessAdapterFactory : IViewTemplateDataAccessFactory
  {
    public IViewTemplateDataAccess Create(string dataSource)
    {
      return Create(dataSource, ViewTemplateContext.Create(dataSource));
    }

    public IViewTemplateDataAccess Create(string dataSource, IViewTemplateContext context)
    {
      // Each call returns a new adapter; nothing is cached.
      return new ViewTemplateDataAccessAdapter(dataSource, context);
    }
  }
}
