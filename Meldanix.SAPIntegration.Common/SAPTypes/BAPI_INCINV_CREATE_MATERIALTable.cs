/*
 * Strongly typed list of BAPI_INCINV_CREATE_MATERIAL rows built on CollectionBase. Each typed
 * member forwards to the inherited List view, so CollectionBase's checks run, and a null row is
 * refused by Add, Insert, Remove and the indexer setter with ArgumentNullException. GetElementType
 * and CreateNewRow let code that holds the table only as an ISAPType learn its row type and get a
 * blank row, which it then fills and passes to Add.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_MATERIAL")]
    public class BAPI_INCINV_CREATE_MATERIALTable : CollectionBase, Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        public Type GetElementType()
        {
            return typeof(BAPI_INCINV_CREATE_MATERIAL);
        }

        /// <summary>
        /// Each call returns a new, unattached row; it is not in the table until it is passed to
        /// Add.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPI_INCINV_CREATE_MATERIAL();
        }

        // Type-safe Item property (indexers)
        public BAPI_INCINV_CREATE_MATERIAL this[int index]
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException, and the cast throws
            // InvalidCastException if an object of another type entered through the untyped IList
            // interface.
            get { return ((BAPI_INCINV_CREATE_MATERIAL)List[index]); }
            set { List[index] = value; }
        }

        // Type-safe Add method.
        public int Add(BAPI_INCINV_CREATE_MATERIAL value)
        {
            return List.Add(value);
        }

        // Type-safe Insert method.
        public void Insert(int index, BAPI_INCINV_CREATE_MATERIAL value)
        {
            List.Insert(index, value);
        }

        // Type-safe IndexOf method.
        public int IndexOf(BAPI_INCINV_CREATE_MATERIAL value)
        {
            return List.IndexOf(value);
        }

        // Type-safe Contains method.
        public bool Contains(BAPI_INCINV_CREATE_MATERIAL value)
        {
            return List.Contains(value);
        }

        // Type-safe Remove method.
        public void Remove(BAPI_INCINV_CREATE_MATERIAL value)
        {
            // Throws ArgumentException when the row is not in the table, whereas IndexOf returns
            // -1.
            List.Remove(value);
        }

        // Type-safe CopyTo method.
        public void CopyTo(BAPI_INCINV_CREATE_MATERIAL[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
