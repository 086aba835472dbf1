/*
 * CAD scope storage: fetch one scope by ID or name, its paths, or all scopes, or add a scope with
 * a path and flags.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
    public interface ICADScopeDataAccess
    {
        cadscope GetCADScopeById(long id);

        cadscope GetCADScopeByName(string name);

        List<string> GetPathsByScopeId(long id);

        DataObjectList<cadscope> GetAllCADScopes();

        cadscope AddCADScope(string name, string scopepath, long flags);
    }
}
