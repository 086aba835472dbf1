/*
 * Typed list of BAPIEKBE rows, built on CollectionBase, letting a table of rows travel as one
 * ISAPType through XmlSerializer.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;
    
    [Serializable()]
    [BAPIInformation(ABAPName="BAPIEKBE")]
    public class BAPIEKBETable : System.Collections.CollectionBase, ISAPType
    {
        /// <summary>
        /// Returns the fixed row type without needing any row, so an empty table can still report
        /// it.
        /// </summary>
        public System.Type GetElementType() {
            return typeof(BAPIEKBE);
        }
        
        /// <summary>
        /// The new empty row belongs to no table until it is passed to Add.
        /// </summary>
        public object CreateNewRow() {
            return new BAPIEKBE();
        }
        
        /// <summary>
        /// The typed int indexer and the Add method below let XmlSerializer treat this class as a
        /// collection of BAPIEKBE.
        /// </summary>
        public BAPIEKBE this[int index] {
            get {
                return ((BAPIEKBE)(List[index]));
            }
            set {
                List[index] = value;
            }
        }
        
        public int Add(BAPIEKBE value) {
            return List.Add(value);
        }
        
        public void Insert(int index, BAPIEKBE value) {
            List.Insert(index, value);
        }
        
        /// <summary>
        /// Rows are compared with the default reference equality, so a different row with identical
        /// field values is not found.
        /// </summary>
        public int IndexOf(BAPIEKBE value) {
            return List.IndexOf(value);
        }
        
        public bool Contains(BAPIEKBE value) {
            return List.Contains(value);
        }
        
        /// <summary>
        /// CollectionBase throws ArgumentException when the row is not in the table.
        /// </summary>
        public void Remove(BAPIEKBE value) {
            List.Remove(value);
        }
        
        public void CopyTo(BAPIEKBE[] array, int index) {
            List.CopyTo(array, index);
        }
    }
}
