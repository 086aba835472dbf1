/*
 * Declares data-source-scoped client script reads: by ID, all of them, or per view item, screen or
 * view.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IClientScriptProvider : IProviderBase
    {
        IClientScript FromID(string dataSourceName, long id);
        ICoreObjectList<IClientScript> GetClientScripts(string dataSourceName);
        ICoreObjectList<IClientScript> GetClientScriptsForViewItem(string dataSourceName, long viewItemId);
        ICoreObjectList<IClientScript> GetClientScriptsForScreen(string dataSourceName, long screenId);
        /// <summary>
        /// The screen and view lookups each have a NonCache counterpart with identical parameters.
        /// An implementer must supply both members of each pair.
        /// </summary>
        ICoreObjectList<IClientScript> GetClientScriptsForScreenNonCache(string dataSourceName, long screenId);
        ICoreObjectList<IClientScript> GetClientScriptsForView(string dataSourceName, long viewId);
        ICoreObjectList<IClientScript> GetClientScriptsForViewNonCache(string dataSourceName, long viewId);
    }
}
