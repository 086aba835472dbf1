/*
 * Declares a lookup of script hooks by Unity operation ID, with a factory keyed by data source
 * name.
 */
namespace Meldanix.Core.Data
{
    public interface IScriptHookDataAccess
    {
        ScriptHookList GetScriptHooksFromUnityOperationID(long id);
    }

    public interface IScriptHookDataAccessFactory
    {
        IScriptHookDataAccess Create(string datasourceName);
    }
}
