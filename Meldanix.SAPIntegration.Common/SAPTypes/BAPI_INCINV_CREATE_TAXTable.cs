/*
 * Typed list of BAPI_INCINV_CREATE_TAX rows built on CollectionBase, whose validation rejects null
 * rows on add, insert, set and remove. GetElementType and CreateNewRow let callers that see only
 * ISAPType find the row type and get an empty row to fill and Add.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Carries the same ABAPName as its row class BAPI_INCINV_CREATE_TAX.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_TAX")]
    public class BAPI_INCINV_CREATE_TAXTable : CollectionBase, Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        public Type GetElementType()
        {
            return typeof(BAPI_INCINV_CREATE_TAX);
        }

        public object CreateNewRow()
        {
            return new BAPI_INCINV_CREATE_TAX();
        }

        // Type-safe Item property (indexers)
        public BAPI_INCINV_CREATE_TAX this[int index]
        {
            get { return ((BAPI_INCINV_CREATE_TAX)List[index]); }
            set { List[index] = value; }
        }

        // Type-safe Add method.
        public int Add(BAPI_INCINV_CREATE_TAX value)
        {
            return List.Add(value);
        }

        // Type-safe Insert method.
        public void Insert(int index, BAPI_INCINV_CREATE_TAX value)
        {
            List.Insert(index, value);
        }

        // Type-safe IndexOf method.
        public int IndexOf(BAPI_INCINV_CREATE_TAX value)
        {
            // BAPI_INCINV_CREATE_TAX does not override Equals, so only the same instance matches,
            // and a new row with equal values gives -1.
            return List.IndexOf(value);
        }

        // Type-safe Contains method.
        public bool Contains(BAPI_INCINV_CREATE_TAX value)
        {
            return List.Contains(value);
        }

        // Type-safe Remove method.
        public void Remove(BAPI_INCINV_CREATE_TAX value)
        {
            List.Remove(value);
        }

        // Type-safe CopyTo method.
        public void CopyTo(BAPI_INCINV_CREATE_TAX[] array, int index)
        {
            // The array needs room from index onward: copying 3 rows into a length-4 array at
            // index 2 throws ArgumentException.
            List.CopyTo(array, index);
        }
    }
}
