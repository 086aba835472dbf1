/*
 * Factory for IDocumentImagingLayoutDataAccess, created either from a Session or from a data
 * source name.
 */
namespace Meldanix.Core.Data {
    public interface IDocumentImagingLayoutDataAccessFactory {
        IDocumentImagingLayoutDataAccess Create(Session session);

        IDocumentImagingLayoutDataAccess Create(string datasourceName);
    }
}
