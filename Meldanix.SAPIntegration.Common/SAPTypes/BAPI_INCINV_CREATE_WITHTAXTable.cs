/*
 * Typed CollectionBase list of BAPI_INCINV_CREATE_WITHTAX rows, where each typed member is a thin
 * cast over List and CollectionBase rejects null rows. GetElementType and CreateNewRow expose the
 * row class and a fresh row to callers that see only ISAPType.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Carries the same ABAPName as BAPI_INCINV_CREATE_WITHTAX itself.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_WITHTAX")]
    public class BAPI_INCINV_CREATE_WITHTAXTable : CollectionBase, Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        /// <summary>
        /// GetElementType and CreateNewRow must name the same class as the indexer and Add, or
        /// casting a CreateNewRow result for Add will fail.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPI_INCINV_CREATE_WITHTAX);
        }

        public object CreateNewRow()
        {
            return new BAPI_INCINV_CREATE_WITHTAX();
        }

        // Type-safe Item property (indexers)
        public BAPI_INCINV_CREATE_WITHTAX this[int index]
        {
            get { return ((BAPI_INCINV_CREATE_WITHTAX)List[index]); }
            set { List[index] = value; }
        }

        // Type-safe Add method.
        public int Add(BAPI_INCINV_CREATE_WITHTAX value)
        {
            return List.Add(value);
        }

        // Type-safe Insert method.
        public void Insert(int index, BAPI_INCINV_CREATE_WITHTAX value)
        {
            List.Insert(index, value);
        }

        // Type-safe IndexOf method.
        public int IndexOf(BAPI_INCINV_CREATE_WITHTAX value)
        {
            return List.IndexOf(value);
        }

        // Type-safe Contains method.
        public bool Contains(BAPI_INCINV_CREATE_WITHTAX value)
        {
            return List.Contains(value);
        }

        // Type-safe Remove method.
        public void Remove(BAPI_INCINV_CREATE_WITHTAX value)
        {
            // Matching uses reference equality, since BAPI_INCINV_CREATE_WITHTAX keeps object's
            // Equals; an equal-valued copy is not found, and ArgumentException follows.
            List.Remove(value);
        }

        // Type-safe CopyTo method.
        public void CopyTo(BAPI_INCINV_CREATE_WITHTAX[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
