/*
 * Keeps an ordered list of BAPIESLLTX rows on top of CollectionBase, and each typed member
 * forwards to List. CreateNewRow makes a blank row but leaves adding it to the caller.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;

    [Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIESLLTX")]
    public class BAPIESLLTXTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIESLLTX);
        }
        
        public object CreateNewRow() {
            return new BAPIESLLTX();
        }
        
        /// <summary>
        /// An index below 0 or not less than Count makes the list throw
        /// ArgumentOutOfRangeException, and setting null throws ArgumentNullException.
        /// </summary>
        public BAPIESLLTX this[int index] {
            get {
                return ((BAPIESLLTX)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        public int Add(BAPIESLLTX value) {
            return this.List.Add(value);
        }
        
        public void Insert(int index, BAPIESLLTX value) {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// BAPIESLLTX does not override Equals, so lookups match the same instance only, not a row
        /// with equal text.
        /// </summary>
        public int IndexOf(BAPIESLLTX value) {
            return this.List.IndexOf(value);
        }
        
        public bool Contains(BAPIESLLTX value) {
            return this.List.Contains(value);
        }
        
        public void Remove(BAPIESLLTX value) {
            this.List.Remove(value);
        }
        
        /// <summary>
        /// The target needs room from index on. For example, copying 3 rows into a 4-slot array at
        /// index 2 throws ArgumentException.
        /// </summary>
        public void CopyTo(BAPIESLLTX[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
