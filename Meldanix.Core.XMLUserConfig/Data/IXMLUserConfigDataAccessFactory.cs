/*
 * Creates an IXMLUserConfigDataAccess from either a session or a data source name.
 */
using Meldanix.Core;

namespace Meldanix.Core.XMLUserConfig.Data
{
    public interface IXMLUserConfigDataAccessFactory
    {
        IXMLUserConfigDataAccess Create(Session Session);
        IXMLUserConfigDataAccess Create(string dataSourceName);
    }
}
