/*
 * Declares one lookup that returns the vbscripthooks records for a given operation ID.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScriptHookContext
    {
        IEnumerable<vbscripthooks> GetScriptHooksFromUnityOperationID(long id);
    }
}
