/*
 * Keeps an ordered list of BAPIESLLC rows on top of CollectionBase, and each typed member forwards
 * to List. GetElementType and CreateNewRow report the row type and make a blank row without adding
 * it to the table.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;

    [BAPIInformationAttribute(ABAPName = "BAPIESLLC")]
    [Serializable]
    public class BAPIESLLCTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIESLLC);
        }
        
        public object CreateNewRow() {
            return new BAPIESLLC();
        }
        
        public BAPIESLLC this[int index] {
            get {
                return ((BAPIESLLC)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        public int Add(BAPIESLLC value) {
            return this.List.Add(value);
        }
        
        public void Insert(int index, BAPIESLLC value) {
            this.List.Insert(index, value);
        }
        
        /// <summary>
        /// BAPIESLLC does not override Equals, so IndexOf, Contains and Remove match by reference.
        /// A new row with equal values is not found.
        /// </summary>
        public int IndexOf(BAPIESLLC value) {
            return this.List.IndexOf(value);
        }
        
        public bool Contains(BAPIESLLC value) {
            return this.List.Contains(value);
        }
        
        /// <summary>
        /// CollectionBase makes Remove throw ArgumentException when the row is absent, and throw
        /// ArgumentNullException for null.
        /// </summary>
        public void Remove(BAPIESLLC value) {
            this.List.Remove(value);
        }
        
        public void CopyTo(BAPIESLLC[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
