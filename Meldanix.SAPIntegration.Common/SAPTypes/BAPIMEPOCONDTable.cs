/*
 * Stores BAPIMEPOCOND rows in order inside CollectionBase, forwarding each typed call to its List,
 * and reports the row type and creates a blank row for code that handles the table generically.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Collections;
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOCOND")]
    public class BAPIMEPOCONDTable : CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOCOND);
        }

        public object CreateNewRow()
        {
            return new BAPIMEPOCOND();
        }


        public BAPIMEPOCOND this[int index]
        {
            get
            {
                return ((BAPIMEPOCOND)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIMEPOCOND value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// index may range from 0 to Count, where Count appends; anything outside that range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, BAPIMEPOCOND value)
        {
            List.Insert(index, value);
        }

        public int IndexOf(BAPIMEPOCOND value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOCOND value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Throws ArgumentException when the row is not in the list, and ArgumentNullException for
        /// null.
        /// </summary>
        public void Remove(BAPIMEPOCOND value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOCOND[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
