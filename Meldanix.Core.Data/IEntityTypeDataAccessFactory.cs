/*
 * Factory that builds an IEntityTypeDataAccess from a Session.
 */
namespace Meldanix.Core.Data {
    public interface IEntityTypeDataAccessFactory {
        IEntityTypeDataAccess Create(Session session);
    }
}
