
/*
 * Creates a storage provider wrapper over a new core StorageProvider; the session must be the
 * concrete core Session, or the cast throws.
 */
namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsStorageProviderProvider: ICoreAbsStorageProviderProvider{
        public ICoreAbsStorageProvider Create(ISession session) {
            return new Meldanix.ContentComposer.Core.Wrappers.CoreAbsStorageProvider(new Meldanix.Core.StorageProvider((Meldanix.Core.Session)session));
        }
    }
}
