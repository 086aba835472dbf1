/*
 * Factory that builds an IScanFormatDataAccess from a Session only.
 */
namespace Meldanix.Core.Data {
    public interface IScanFormatDataAccessFactory {
        IScanFormatDataAccess Create(Session session);
    }
}
