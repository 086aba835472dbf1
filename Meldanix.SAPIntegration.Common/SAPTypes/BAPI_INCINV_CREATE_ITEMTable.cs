/*
 * Keeps an ordered list of item rows on top of CollectionBase, with each member forwarding to the
 * inherited List, so CollectionBase's checks apply: a null row throws ArgumentNullException and an
 * out-of-range index throws. GetElementType and CreateNewRow give code that holds only the table
 * the row type and a blank row typed as object. The indexer's cast fails on anything that is not
 * an item row.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [System.SerializableAttribute()]
    [global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIInformationAttribute(ABAPName="BAPI_INCINV_CREATE_ITEM")]
    public class BAPI_INCINV_CREATE_ITEMTable : System.Collections.CollectionBase, ISAPType {
        
        public System.Type GetElementType() {
            return typeof(BAPI_INCINV_CREATE_ITEM);
        }
        
        public object CreateNewRow() {
            return new BAPI_INCINV_CREATE_ITEM();
        }
        
        public BAPI_INCINV_CREATE_ITEM this[int index] {
            get {
                return ((BAPI_INCINV_CREATE_ITEM)(List[index]));
            }
            set {
                List[index] = value;
            }
        }
        
        public int Add(BAPI_INCINV_CREATE_ITEM value) {
            return List.Add(value);
        }
        
        public void Insert(int index, BAPI_INCINV_CREATE_ITEM value) {
            List.Insert(index, value);
        }
        
        public int IndexOf(BAPI_INCINV_CREATE_ITEM value) {
            return List.IndexOf(value);
        }
        
        public bool Contains(BAPI_INCINV_CREATE_ITEM value) {
            return List.Contains(value);
        }
        
        /// <summary>
        /// Throws ArgumentException when the row is not in the list. Matching is by reference, so
        /// an equal-looking copy is not found.
        /// </summary>
        public void Remove(BAPI_INCINV_CREATE_ITEM value) {
            List.Remove(value);
        }
        
        public void CopyTo(BAPI_INCINV_CREATE_ITEM[] array, int index) {
            List.CopyTo(array, index);
        }
    }
}

#pragma warning restore 1591
