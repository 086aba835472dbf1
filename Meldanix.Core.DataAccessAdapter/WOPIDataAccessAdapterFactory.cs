/*
 * Creates WOPI adapters for a data source, using a context created for that name unless the caller
 * passes one.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
  public class WOPIDataAccessAdapterFactory : IWOPIDataAccessFactory
  {
    public IWOPIDataAccess Create(string dataSource)
    {
      return Create(dataSource, WOPIContext.Create(dataSource));
    }

    public IWOPIDataAccess Create(string dataSource, IWOPIContext context)
    {
      return new WOPIDataAccessAdapter(dataSource, context);
    }
  }
}
