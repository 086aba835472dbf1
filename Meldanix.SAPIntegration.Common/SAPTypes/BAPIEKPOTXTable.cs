/*
 * Keeps an ordered list of BAPIEKPOTX rows on top of CollectionBase, with typed members that all
 * forward to the inner untyped List. It carries the same ABAPName as its row class. Code that
 * holds it only as an ISAPType can call GetElementType to learn the row type and CreateNewRow to
 * get an empty row to fill.
 */
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [System.Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIEKPOTX")] 
    public class BAPIEKPOTXTable : System.Collections.CollectionBase, ISAPType
    {
	    public System.Type GetElementType()
	    {
            return typeof(BAPIEKPOTX);
	    }

	    public object CreateNewRow()
	    {
		    return new BAPIEKPOTX();
	    }

        public BAPIEKPOTX this[int index]
        {
            get
            {
                return ((BAPIEKPOTX)(this.List[index]));
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Returns the position of the new row, so the first Add on an empty table returns 0.
        /// </summary>
        public int Add(BAPIEKPOTX value)
        {
            return this.List.Add(value);
        }

        public void Insert(int index, BAPIEKPOTX value)
        {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// Matches by reference because BAPIEKPOTX does not override Equals, so a separate row with
        /// equal field values gives -1.
        /// </summary>
        public int IndexOf(BAPIEKPOTX value)
        {
            return this.List.IndexOf(value);
        }

        public bool Contains(BAPIEKPOTX value)
        {
            return this.List.Contains(value);
        }

        public void Remove(BAPIEKPOTX value)
        {
            this.List.Remove(value);
        }

        public void CopyTo(BAPIEKPOTX[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
    }
}
