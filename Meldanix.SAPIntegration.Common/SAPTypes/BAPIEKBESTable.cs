/*
 * Typed list of BAPIEKBES rows, built on CollectionBase, so a whole table can be passed as one
 * ISAPType and serialized as a sequence of rows.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;
    
    [Serializable()]
    [BAPIInformation(ABAPName="BAPIEKBES")]
    public class BAPIEKBESTable : System.Collections.CollectionBase, ISAPType
    {
        /// <summary>
        /// Returns the row type without needing an existing row, so it also works on an empty
        /// table.
        /// </summary>
        public System.Type GetElementType() {
            return typeof(BAPIEKBES);
        }
        
        /// <summary>
        /// The new row starts with null strings and zero decimals, and it is not added to this
        /// table; the caller must call Add.
        /// </summary>
        public object CreateNewRow() {
            return new BAPIEKBES();
        }
        
        /// <summary>
        /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException, and a non-BAPIEKBES
        /// item stored through IList fails the cast.
        /// </summary>
        public BAPIEKBES this[int index] {
            get {
                return ((BAPIEKBES)(List[index]));
            }
            set {
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the new position. For example, adding to a table of three rows returns 3.
        /// CollectionBase rejects null with ArgumentNullException.
        /// </summary>
        public int Add(BAPIEKBES value) {
            return List.Add(value);
        }
        
        public void Insert(int index, BAPIEKBES value) {
            List.Insert(index, value);
        }
        
        public int IndexOf(BAPIEKBES value) {
            return List.IndexOf(value);
        }
        
        public bool Contains(BAPIEKBES value) {
            return List.Contains(value);
        }
        
        public void Remove(BAPIEKBES value) {
            List.Remove(value);
        }
        
        public void CopyTo(BAPIEKBES[] array, int index) {
            List.CopyTo(array, index);
        }
    }
}
