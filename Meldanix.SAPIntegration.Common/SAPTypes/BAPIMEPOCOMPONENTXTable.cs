/*
 * Typed wrapper over CollectionBase for BAPIMEPOCOMPONENTX rows: every method forwards to the
 * inherited List, and GetElementType with CreateNewRow report and build the row type without the
 * caller naming it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [Serializable]
    [BAPIInformationAttribute(ABAPName="BAPIMEPOCOMPONENTX")]
    public class BAPIMEPOCOMPONENTXTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIMEPOCOMPONENTX);
        }
        public object CreateNewRow() {
            BAPIMEPOCOMPONENTX newRow = new BAPIMEPOCOMPONENTX();
            return (object)newRow;
        }
        public BAPIMEPOCOMPONENTX this[int index]  {
            get {
                return (BAPIMEPOCOMPONENTX)List[index];
            }
            set {
                List[index] = value;
            }
        }
        public int Add(BAPIMEPOCOMPONENTX value) {
            return List.Add(value);
        }
        public void Insert(int index, BAPIMEPOCOMPONENTX value) {
            List.Insert(index, value);
        }
        /// <summary>
        /// IndexOf, Contains and Remove match by reference, because BAPIMEPOCOMPONENTX does not
        /// override Equals; two rows with equal fields are different entries, and Remove throws
        /// ArgumentException for a row not in the list.
        /// </summary>
        public int IndexOf(BAPIMEPOCOMPONENTX value) {
            return List.IndexOf(value);
        }
        public bool Contains(BAPIMEPOCOMPONENTX value) {
            return List.Contains(value);
        }
        public void Remove(BAPIMEPOCOMPONENTX value) {
            List.Remove(value);
        }
        public void CopyTo(BAPIMEPOCOMPONENTX[] array, int index) {
            List.CopyTo(array, index);
        }
    }
}
