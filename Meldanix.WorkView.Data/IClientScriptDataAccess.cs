/*
 * Declares client script reads for a data source: all scripts, or those tied to one screen id or
 * one view id.
 */
using Meldanix.WorkView.Enumerations;

namespace Meldanix.WorkView.Data
{
    internal interface IClientScriptDataAccess
    {
        ICoreObjectList<IClientScript> GetClientScripts(string dataSourceName);
        ICoreObjectList<IClientScript> GetClientScriptsForScreen(string dataSourceName, long screenId);
        ICoreObjectList<IClientScript> GetClientScriptsForView(string dataSourceName, long viewId);
    }
}
