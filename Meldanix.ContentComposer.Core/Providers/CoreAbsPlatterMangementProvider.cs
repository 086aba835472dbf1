
/*
 * Creates a platter management wrapper for a session; the session must be the concrete core
 * Session, or the cast throws InvalidCastException.
 */
namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsPlatterMangementProvider: ICoreAbsPlatterMangementProvider{
        public ICoreAbsPlatterManagement Create(ISession session){
            return new Meldanix.ContentComposer.Core.Wrappers.CoreAbsPlatterManagement(Meldanix.Core.PlatterManagement.Factory.PlatterManagement((Meldanix.Core.Session)session));
        }
    }
}
