/*
 * Adds no members; it behaves as the default ERS prepared data.
 */
using Meldanix.Core.ERS;
using Meldanix.Core.ERS.Messaging;

namespace Meldanix.Integrations.TPE
{
    public class PreparedData : ERSDefaultPreparedData
    { }
}
