/*
 * Declares lookups of data sources by name and sessions by id, plus connecting to and
 * disconnecting from them.
 */
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Server;
using Meldanix.Logging;

namespace Meldanix.Public.Services
{
    public interface ISessionManager
    {
        object GetDataSource(string dataSourceName);
        object GetSession(string sessionId);
        string Connect(string dataSourceName, object authProps);
        void Disconnect(string sessionId);
    }
}
