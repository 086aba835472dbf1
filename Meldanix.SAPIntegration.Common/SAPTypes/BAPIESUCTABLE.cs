/*
 * Keeps an ordered list of BAPIESUC rows on top of CollectionBase, and each typed member forwards
 * to List. CreateNewRow makes a blank row but does not add it.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    
    [Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIESUC")]
    public class BAPIESUCTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIESUC);
        }
        
        public object CreateNewRow() {
            return new BAPIESUC();
        }
        
        public BAPIESUC this[int index] {
            get {
                return ((BAPIESUC)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        public int Add(BAPIESUC value) {
            return this.List.Add(value);
        }
        
        public void Insert(int index, BAPIESUC value) {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// BAPIESUC does not override Equals, so IndexOf returns -1 for a distinct row with equal
        /// values.
        /// </summary>
        public int IndexOf(BAPIESUC value) {
            return this.List.IndexOf(value);
        }
        
        public bool Contains(BAPIESUC value) {
            return this.List.Contains(value);
        }
        
        public void Remove(BAPIESUC value) {
            this.List.Remove(value);
        }
        
        /// <summary>
        /// Copying 3 rows into a 4-slot array at index 2 throws ArgumentException, because 5 slots
        /// would be needed.
        /// </summary>
        public void CopyTo(BAPIESUC[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
