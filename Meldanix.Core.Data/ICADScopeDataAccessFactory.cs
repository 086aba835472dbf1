/*
 * Creates CAD scope access bound to a Session.
 */
namespace Meldanix.Core.Data;

public interface ICADScopeDataAccessFactory
{
    ICADScopeDataAccess Create(Session Session); 
}
