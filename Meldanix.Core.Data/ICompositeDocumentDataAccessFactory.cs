/*
 * Creates composite document access bound to a Session.
 */
namespace Meldanix.Core.Data;

public interface ICompositeDocumentDataAccessFactory
{
    ICompositeDocumentDataAccess Create(Session Session);
}
