/*
 * Factory that builds an IDocumentTypeOrderDataAccess from a DatabaseContext rather than a name.
 */
using Meldanix.Data;

namespace Meldanix.Core.Data {
    public interface IDocumentTypeOrderDataAccessFactory {
        IDocumentTypeOrderDataAccess Create(DatabaseContext context);
    }
}
