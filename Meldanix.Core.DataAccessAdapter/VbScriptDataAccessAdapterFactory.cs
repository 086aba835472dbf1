/*
 * Creates VBScript adapters. The one-argument overload supplies a default context for the data
 * source and a new VBScriptCache, so each such adapter gets its own cache instance.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
  public class VbScriptDataAccessAdapterFactory : IVbScriptDataAccessFactory
  {
    public IVbScriptDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, VbScriptContext.Create(dataSourceName), new VBScriptCache());
    }

    public IVbScriptDataAccess Create(string dataSourceName, IVbScriptContext context, VBScriptCache vbScriptCache)
    {
      return new VbScriptDataAccessAdapter(dataSourceName, context, vbScriptCache);
    }
  }
}
