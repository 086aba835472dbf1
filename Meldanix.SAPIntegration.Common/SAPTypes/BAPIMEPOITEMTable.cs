/*
 * Holds BAPIMEPOITEM rows for code that fills SAP tables generically: GetElementType names the row
 * type and CreateNewRow builds a blank row, while the typed members wrap the untyped List that
 * CollectionBase keeps.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    #pragma warning disable 1591

    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIMEPOITEM")]
    public class BAPIMEPOITEMTable : System.Collections.CollectionBase, ISAPType {
        public System.Type GetElementType() {
            return typeof(BAPIMEPOITEM);
        }
        /// <summary>
        /// The new row is not stored here; the caller fills it and then passes it to Add.
        /// </summary>
        public object CreateNewRow() {
            BAPIMEPOITEM row = new BAPIMEPOITEM();
            return row;
        }
        public BAPIMEPOITEM this[int index] {
            get {
                // The cast throws if something other than a BAPIMEPOITEM was put in through the
                // untyped list.
                return ((BAPIMEPOITEM)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        public int Add(BAPIMEPOITEM value) {
            // Returns the new row's position; duplicates are allowed.
            return this.List.Add(value);
        }
        public void Insert(int index, BAPIMEPOITEM value) {
            this.List.Insert(index, value);
        }
        public int IndexOf(BAPIMEPOITEM value) {
            return this.List.IndexOf(value);
        }
        public bool Contains(BAPIMEPOITEM value) {
            return this.List.Contains(value);
        }
        public void Remove(BAPIMEPOITEM value) {
            this.List.Remove(value);
        }
        public void CopyTo(BAPIMEPOITEM[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
    #pragma warning restore 1591
}
