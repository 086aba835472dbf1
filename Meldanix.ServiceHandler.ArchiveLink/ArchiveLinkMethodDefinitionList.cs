/*
 * Looks up method definitions by name through a Hashtable built from the list's items on the first
 * name lookup and kept for every later lookup.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using System.Collections;
    
    public class ArchiveLinkMethodDefinitionList : ArrayList {
        private Hashtable _map;
        
        public ArchiveLinkMethodDefinitionList() {
        }
        
        public ArchiveLinkMethodDefinition this[string methodName] {
            get {
                if ((this._map == null)) {
                    lock (this) {
                        Hashtable dict = new Hashtable();
                        foreach (ArchiveLinkMethodDefinition m in this) {
                            // Hashtable.Add throws ArgumentException if two items share a Name, so
                            // names must be unique.
                            dict.Add(m.Name, m);
                        }
                        this._map = dict;
                    }
                }
                return ((ArchiveLinkMethodDefinition)(this._map[methodName]));
            }
        }
    }
}
