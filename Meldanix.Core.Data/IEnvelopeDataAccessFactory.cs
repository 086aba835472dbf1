/*
 * Factory for IEnvelopeDataAccess from either a Session or a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IEnvelopeDataAccessFactory {
        IEnvelopeDataAccess Create(Session session);

        IEnvelopeDataAccess Create(string dataSourceName);
    }
}
