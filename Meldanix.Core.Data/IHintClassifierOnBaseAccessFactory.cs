/*
 * Factory for IHintClassifierOnBaseAccess from a data source string or a Session.
 */
namespace Meldanix.Core.Data {
    public interface IHintClassifierOnBaseAccessFactory {
        IHintClassifierOnBaseAccess Create(string dataSource);

        IHintClassifierOnBaseAccess Create(Session session);
    }
}
