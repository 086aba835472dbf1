/*
 * Typed collection of BAPIMEPOCONDHEADER rows on top of CollectionBase: each method forwards to
 * the inherited List while taking or returning the row type, and GetElementType and CreateNewRow
 * report and build that same row type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [Serializable]
    [BAPIInformationAttribute(ABAPName="BAPIMEPOCONDHEADER")]
    public class BAPIMEPOCONDHEADERTable : CollectionBase, ISAPType {
        public Type GetElementType() {
            return typeof(BAPIMEPOCONDHEADER);
        }
        public object CreateNewRow() {
            BAPIMEPOCONDHEADER newRow = new BAPIMEPOCONDHEADER();
            return (object)newRow;
        }
        public BAPIMEPOCONDHEADER this[int index]  {
            get {
                return (BAPIMEPOCONDHEADER)List[index];
            }
            set {
                List[index] = value;
            }
        }
        /// <summary>
        /// Add returns the new row's zero-based index and, through CollectionBase validation,
        /// rejects null with ArgumentNullException; Insert accepts any index from 0 to Count, where
        /// Count appends.
        /// </summary>
        public int Add(BAPIMEPOCONDHEADER value) {
            return List.Add(value);
        }
        public void Insert(int index, BAPIMEPOCONDHEADER value) {
            List.Insert(index, value);
        }
        public int IndexOf(BAPIMEPOCONDHEADER value) {
            return List.IndexOf(value);
        }
        public bool Contains(BAPIMEPOCONDHEADER value) {
            return List.Contains(value);
        }
        public void Remove(BAPIMEPOCONDHEADER value) {
            List.Remove(value);
        }
        public void CopyTo(BAPIMEPOCONDHEADER[] array, int index) {
            List.CopyTo(array, index);
        }
    }
}
