/*
 * Declares lookups of unity scripts for a data source: all of them, those of one owner given by
 * object type and key, or a single script of that owner and a script type.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Providers;
using Meldanix.Common;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of UnityScriptProvider that its callers use.
    /// </summary>
    public interface IUnityScriptProvider : IProviderBase
    {
        ICoreObjectList<IUnityScript> GetUnityScripts(string dataSourceName);
        ICoreObjectList<IUnityScript> GetUnityScripts(string dataSourceName, ObjectType type, long objectKey);
        IUnityScript GetUnityScript(string dataSourceName, ObjectType objectType, long objectKey, UnityScriptType scriptType);
    }
}
