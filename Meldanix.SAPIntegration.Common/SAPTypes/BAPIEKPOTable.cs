/*
 * Keeps an ordered list of BAPIEKPO rows on top of CollectionBase, with typed members that forward
 * to the inner untyped List. GetElementType and CreateNewRow give code that holds the table only
 * as an ISAPType the row type and a fresh empty row.
 */
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [System.Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIEKPO")] 
    public class BAPIEKPOTable : System.Collections.CollectionBase, ISAPType
    {
	    public System.Type GetElementType()
	    {
            return typeof(BAPIEKPO);
	    }

	    public object CreateNewRow()
	    {
		    return new BAPIEKPO();
	    }

        public BAPIEKPO this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException. The cast
                // throws InvalidCastException if the untyped IList placed another type at that
                // index.
                return ((BAPIEKPO)(this.List[index]));
            }
            set
            {
                this.List[index] = value;
            }
        }

        public int Add(BAPIEKPO value)
        {
            return this.List.Add(value);
        }

        /// <summary>
        /// An index equal to Count appends the row at the end.
        /// </summary>
        public void Insert(int index, BAPIEKPO value)
        {
            this.List.Insert(index, value);
        }

        public int IndexOf(BAPIEKPO value)
        {
            return this.List.IndexOf(value);
        }

        public bool Contains(BAPIEKPO value)
        {
            return this.List.Contains(value);
        }

        public void Remove(BAPIEKPO value)
        {
            this.List.Remove(value);
        }

        public void CopyTo(BAPIEKPO[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
    }
}
