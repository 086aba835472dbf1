/*
 * Hands out an IConfigDataAccessLegacy either for a session or for a data source name.
 */
namespace Meldanix.Core.ReportServices.Data
{
    using Meldanix.Common.Core.ReportServices;

    public interface IConfigDataAccessLegacyProvider
    {
        IConfigDataAccessLegacy GetConfigDataAccessLegacy(Meldanix.ISession session);
        IConfigDataAccessLegacy GetConfigDataAccessLegacy(string dataSourceName);
    }
}
