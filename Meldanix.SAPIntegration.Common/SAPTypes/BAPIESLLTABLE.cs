/*
 * Keeps an ordered list of BAPIESLL rows on top of CollectionBase, and each typed member forwards
 * to List. GetElementType and CreateNewRow report the row type and hand out a new blank row, which
 * is not added until passed to Add or Insert.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    
    [Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIESLL")]
    public class BAPIESLLTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIESLL);
        }
        
        public object CreateNewRow() {
            return new BAPIESLL();
        }
        
        public BAPIESLL this[int index] {
            get {
                return ((BAPIESLL)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the new row's index, so the first Add on an empty table gives 0 and the next
        /// gives 1. A null row makes CollectionBase throw ArgumentNullException.
        /// </summary>
        public int Add(BAPIESLL value) {
            return this.List.Add(value);
        }
        
        public void Insert(int index, BAPIESLL value) {
            this.List.Insert(index, value);
        }

        public int IndexOf(BAPIESLL value) {
            return this.List.IndexOf(value);
        }
        
        public bool Contains(BAPIESLL value) {
            return this.List.Contains(value);
        }
        
        /// <summary>
        /// Throws ArgumentException if the row is not in the table, rather than doing nothing.
        /// </summary>
        public void Remove(BAPIESLL value) {
            this.List.Remove(value);
        }
        
        public void CopyTo(BAPIESLL[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
