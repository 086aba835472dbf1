/*
 * Typed list of BAPIEKES rows, built on CollectionBase, so a table of rows travels as one
 * ISAPType.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;
    
    [Serializable()]
    [BAPIInformation(ABAPName="BAPIEKES")]
    public class BAPIEKESTable : System.Collections.CollectionBase, ISAPType
    {
        /// <summary>
        /// Reports the row type even when the table is empty.
        /// </summary>
        public System.Type GetElementType() {
            return typeof(BAPIEKES);
        }
        
        /// <summary>
        /// Returns a detached empty row; call Add to put it into the table.
        /// </summary>
        public object CreateNewRow() {
            return new BAPIEKES();
        }
        
        public BAPIEKES this[int index] {
            get {
                return ((BAPIEKES)(List[index]));
            }
            set {
                List[index] = value;
            }
        }
        
        public int Add(BAPIEKES value) {
            return List.Add(value);
        }
        
        /// <summary>
        /// An index greater than Count throws ArgumentOutOfRangeException, and a null row throws
        /// ArgumentNullException.
        /// </summary>
        public void Insert(int index, BAPIEKES value) {
            List.Insert(index, value);
        }
        
        public int IndexOf(BAPIEKES value) {
            return List.IndexOf(value);
        }
        
        public bool Contains(BAPIEKES value) {
            return List.Contains(value);
        }
        
        public void Remove(BAPIEKES value) {
            List.Remove(value);
        }
        
        /// <summary>
        /// The array must have room from index onward for all Count rows, or CopyTo throws.
        /// </summary>
        public void CopyTo(BAPIEKES[] array, int index) {
            List.CopyTo(array, index);
        }
    }
}
