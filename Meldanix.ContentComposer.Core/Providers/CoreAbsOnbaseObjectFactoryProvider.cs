
/*
 * Gets the core OnBase object factory for an object type, cast from long to EISCategory, and wraps
 * it.
 */
namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsOnbaseObjectFactoryProvider : ICoreAbsOnbaseObjectFactoryProvider{
        public ICoreAbsIOnBaseObjectFactory GetOnBaseObjectFactory(long objectType) {
            return new Meldanix.ContentComposer.Core.Wrappers.CoreAbsIOnBaseObjectFactory(Meldanix.Integrations.Server.OnBaseObjectFactory.GetOnBaseObjectFactory((Meldanix.Integrations.Server.EISCategory)objectType));
        }
    }
}
