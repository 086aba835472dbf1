/*
 * Creates script hook adapters for a data source name, building a ScriptHookContext for it unless
 * the caller passes a context of its own.
 */
namespace Meldanix.Core.DataAccessAdapter
{
  using Meldanix.Core.Data;
  using Meldanix.Core.Infrastructure;

  public class ScriptHookDataAccessAdapterFactory : IScriptHookDataAccessFactory
  {
    public IScriptHookDataAccess Create(string dataSourceName) => this.Create(dataSourceName, ScriptHookContext.Create(dataSourceName));

    public IScriptHookDataAccess Create(string dataSourceName, IScriptHookContext context) => new ScriptHookDataAccessAdapter(dataSourceName, context);
  }
}
