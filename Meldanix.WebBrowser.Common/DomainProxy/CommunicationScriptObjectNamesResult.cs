/*
 * Immutable pair of names for the async and the sync communication script objects, set once in the
 * constructor and exposed only through get-only properties.
 */
namespace Meldanix.WebBrowser.Common.DomainProxy
{
    public class CommunicationScriptObjectNamesResult
    {
        public CommunicationScriptObjectNamesResult(string asyncCommunicationScriptObjectName, string syncCommunicationScriptObjectName)
        {
            AsyncCommunicationScriptObjectName = asyncCommunicationScriptObjectName;
            SyncCommunicationScriptObjectName = syncCommunicationScriptObjectName;
        }

        public string AsyncCommunicationScriptObjectName { get; }

        public string SyncCommunicationScriptObjectName { get; }

    }
}
