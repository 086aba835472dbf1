/*
 * ArrayList subclass that adds no members, so its items are untyped objects.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using System.Collections;
    
    public class ArchiveLinkParameterList : ArrayList {
        public ArchiveLinkParameterList() {
        }
    }
}
