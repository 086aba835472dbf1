/*
 * Default factory for ScriptHookDataAccessRegistry; each Create returns a new
 * ScriptHookDataAccess.
 */
namespace Meldanix.Core.Data
{

    internal class ScriptHookDataAccessFactory : IScriptHookDataAccessFactory
    {

        public IScriptHookDataAccess Create(string datasourceName)
        {
            return new ScriptHookDataAccess(datasourceName);
        }

    }

}
