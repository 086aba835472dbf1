/*
 * Keeps an ordered list of BAPIMEPOCONDHEADERX rows in CollectionBase's storage, with typed
 * members that cast and forward to its List; GetElementType and CreateNewRow let code that holds
 * only the table learn and create its row type.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Collections;

    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOCONDHEADERX")]
    public class BAPIMEPOCONDHEADERXTable : CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOCONDHEADERX);
        }

        /// <summary>
        /// The new row is not added; pass it to Add to keep it.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIMEPOCONDHEADERX();
        }


        public BAPIMEPOCONDHEADERX this[int index]
        {
            get
            {
                return ((BAPIMEPOCONDHEADERX)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// CollectionBase throws ArgumentNullException for null here; the return value is the new
        /// row's index, equal to the Count before the call.
        /// </summary>
        public int Add(BAPIMEPOCONDHEADERX value)
        {
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOCONDHEADERX value)
        {
            List.Insert(index, value);
        }

        public int IndexOf(BAPIMEPOCONDHEADERX value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOCONDHEADERX value)
        {
            return List.Contains(value);
        }

        public void Remove(BAPIMEPOCONDHEADERX value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOCONDHEADERX[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
