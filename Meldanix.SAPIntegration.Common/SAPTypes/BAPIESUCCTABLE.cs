/*
 * Keeps an ordered list of BAPIESUCC rows on top of CollectionBase, and each typed member forwards
 * to List. GetElementType and CreateNewRow report the row type and make a blank row that is not
 * yet in the table.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    
    [Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIESUCC")]
    public class BAPIESUCCTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIESUCC);
        }
        
        public object CreateNewRow() {
            return new BAPIESUCC();
        }
        
        public BAPIESUCC this[int index] {
            get {
                return ((BAPIESUCC)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the new index, for example 2 when two rows are already held. A null row throws
        /// ArgumentNullException.
        /// </summary>
        public int Add(BAPIESUCC value) {
            return this.List.Add(value);
        }
        
        /// <summary>
        /// An index equal to Count appends, while a larger or negative index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, BAPIESUCC value) {
            this.List.Insert(index, value);
        }

        public int IndexOf(BAPIESUCC value) {
            return this.List.IndexOf(value);
        }
        
        public bool Contains(BAPIESUCC value) {
            return this.List.Contains(value);
        }
        
        public void Remove(BAPIESUCC value) {
            this.List.Remove(value);
        }
        
        public void CopyTo(BAPIESUCC[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
