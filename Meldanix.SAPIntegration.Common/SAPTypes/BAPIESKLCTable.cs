/*
 * Keeps an ordered list of BAPIESKLC rows on top of CollectionBase, with typed members that
 * forward to the inner untyped List. GetElementType and CreateNewRow let code that holds the table
 * only as an ISAPType learn the row type and create an empty BAPIESKLC to fill.
 */
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [System.Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIESKLC")] 
    public class BAPIESKLCTable : System.Collections.CollectionBase, ISAPType
    {
	    public System.Type GetElementType()
	    {
            return typeof(BAPIESKLC);
	    }

	    public object CreateNewRow()
	    {
		    return new BAPIESKLC();
	    }

        public BAPIESKLC this[int index]
        {
            get
            {
                return ((BAPIESKLC)(this.List[index]));
            }
            set
            {
                this.List[index] = value;
            }
        }

        public int Add(BAPIESKLC value)
        {
            return this.List.Add(value);
        }

        public void Insert(int index, BAPIESKLC value)
        {
            this.List.Insert(index, value);
        }

        public int IndexOf(BAPIESKLC value)
        {
            return this.List.IndexOf(value);
        }

        public bool Contains(BAPIESKLC value)
        {
            return this.List.Contains(value);
        }

        public void Remove(BAPIESKLC value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// Copies the rows into array starting at array[index]. It throws ArgumentException if
        /// fewer than Count slots remain after index.
        /// </summary>
        public void CopyTo(BAPIESKLC[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
    }
}
