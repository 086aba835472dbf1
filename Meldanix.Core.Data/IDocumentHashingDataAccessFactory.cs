/*
 * Factory that builds an IDocumentHashingDataAccess from the caller's Session.
 */
namespace Meldanix.Core.Data {
    public interface IDocumentHashingDataAccessFactory {
        IDocumentHashingDataAccess Create(Session Session);
    }
}
