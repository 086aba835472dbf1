/*
 * Keeps an ordered list of BAPIESKL rows on top of CollectionBase, with typed members that forward
 * to the inner untyped List. GetElementType and CreateNewRow give code that holds the table only
 * as an ISAPType the row type and a fresh empty row.
 */
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [System.Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIESKL")] 
    public class BAPIESKLTable : System.Collections.CollectionBase, ISAPType
    {
	    public System.Type GetElementType()
	    {
            return typeof(BAPIESKL);
	    }

	    public object CreateNewRow()
	    {
		    return new BAPIESKL();
	    }

        public BAPIESKL this[int index]
        {
            get
            {
                return ((BAPIESKL)(this.List[index]));
            }
            set
            {
                this.List[index] = value;
            }
        }

        public int Add(BAPIESKL value)
        {
            return this.List.Add(value);
        }

        public void Insert(int index, BAPIESKL value)
        {
            this.List.Insert(index, value);
        }

        public int IndexOf(BAPIESKL value)
        {
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Compares by reference, since BAPIESKL does not override Equals.
        /// </summary>
        public bool Contains(BAPIESKL value)
        {
            return this.List.Contains(value);
        }

        public void Remove(BAPIESKL value)
        {
            this.List.Remove(value);
        }

        public void CopyTo(BAPIESKL[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
    }
}
