/*
 * Holds BAPIMEPOCONDX rows in insertion order through CollectionBase, with typed accessors that
 * forward to its List and two members that report and create the row type.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Collections;

    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOCONDX")]
    public class BAPIMEPOCONDXTable : CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOCONDX);
        }

        public object CreateNewRow()
        {
            return new BAPIMEPOCONDX();
        }


        /// <summary>
        /// A bad index throws ArgumentOutOfRangeException; the getter's cast holds because the
        /// typed setter, Add and Insert only accept BAPIMEPOCONDX.
        /// </summary>
        public BAPIMEPOCONDX this[int index]
        {
            get
            {
                return ((BAPIMEPOCONDX)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIMEPOCONDX value)
        {
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOCONDX value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Returns -1 when the row is absent; comparison is by reference, since BAPIMEPOCONDX does
        /// not override Equals.
        /// </summary>
        public int IndexOf(BAPIMEPOCONDX value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOCONDX value)
        {
            return List.Contains(value);
        }

        public void Remove(BAPIMEPOCONDX value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOCONDX[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
