
/*
 * Creates a fresh document storage properties wrapper on each call, with no arguments or shared
 * state.
 */
namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsDocumentStoragePropertiesProvider: ICoreAbsDocumentStoragePropertiesProvider{
        public ICoreAbsDocumentStorageProperties Create() {
            return new Meldanix.ContentComposer.Core.Wrappers.CoreAbsDocumentStorageProperties();
        }
    }
}
