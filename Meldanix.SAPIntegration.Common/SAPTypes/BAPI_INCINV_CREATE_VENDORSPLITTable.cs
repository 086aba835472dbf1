/*
 * Typed CollectionBase list of BAPI_INCINV_CREATE_VENDORSPLIT rows; every typed member forwards to
 * List, so null rows are refused and range errors surface as ArgumentOutOfRangeException.
 * GetElementType and CreateNewRow give ISAPType-level code the row class and a blank instance to
 * fill and Add.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Same ABAPName as the row class; [Serializable] together with the serializable row class lets
    /// the whole table, rows included, be binary-serialized.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_VENDORSPLIT")]
    public class BAPI_INCINV_CREATE_VENDORSPLITTable : CollectionBase, Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        public Type GetElementType()
        {
            return typeof(BAPI_INCINV_CREATE_VENDORSPLIT);
        }

        public object CreateNewRow()
        {
            return new BAPI_INCINV_CREATE_VENDORSPLIT();
        }

        // Type-safe Item property (indexers)
        public BAPI_INCINV_CREATE_VENDORSPLIT this[int index]
        {
            // The getter casts each stored object back to the row class, so a foreign object added
            // through the untyped IList throws here on read rather than on insertion.
            get { return ((BAPI_INCINV_CREATE_VENDORSPLIT)List[index]); }
            set { List[index] = value; }
        }

        // Type-safe Add method.
        public int Add(BAPI_INCINV_CREATE_VENDORSPLIT value)
        {
            // Returns the index the row landed at, which equals Count before the call.
            return List.Add(value);
        }

        // Type-safe Insert method.
        public void Insert(int index, BAPI_INCINV_CREATE_VENDORSPLIT value)
        {
            List.Insert(index, value);
        }

        // Type-safe IndexOf method.
        public int IndexOf(BAPI_INCINV_CREATE_VENDORSPLIT value)
        {
            return List.IndexOf(value);
        }

        // Type-safe Contains method.
        public bool Contains(BAPI_INCINV_CREATE_VENDORSPLIT value)
        {
            return List.Contains(value);
        }

        // Type-safe Remove method.
        public void Remove(BAPI_INCINV_CREATE_VENDORSPLIT value)
        {
            List.Remove(value);
        }

        // Type-safe CopyTo method.
        public void CopyTo(BAPI_INCINV_CREATE_VENDORSPLIT[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
