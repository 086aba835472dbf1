using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System;
using System.Data.SqlTypes;
using global::Meldanix.Data;
using global::Meldanix.Data.StaticQuery;
using global::FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    /// <summary>
    /// Wraps one blaqitems row, tying an item number to a batch and process. A batch counts as
    /// having documents only while such rows exist, and the item number is used as the document ID
    /// when documents are loaded.
    /// </summary>
    public class BlaqItem : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqitems>
    {
        /// <summary>
        /// Get or set value for ItemNum.
        /// </summary>
        public long ItemNum
        {
            get {
                return dataObject.itemnum;
            }
            set {
                dataObject.itemnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BatchNum.
        /// </summary>
        public long BatchNum
        {
            get {
                return dataObject.batchnum;
            }
            set {
                dataObject.batchnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BlaqProcessNum.
        /// </summary>
        public long BlaqProcessNum
        {
            get {
                return dataObject.blaqprocessnum;
            }
            set {
                dataObject.blaqprocessnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for ItemName.
        /// </summary>
        public string ItemName
        {
            get {
                return dataObject.itemname;
            }
            set {
                dataObject.itemname = value;
            }
        }

        /// <summary>
        /// Get or set value for Status.
        /// </summary>
        public long Status
        {
            get {
                return dataObject.status;
            }
            set {
                dataObject.status = value;
            }
        }

        /// <summary>
        /// Get or set value for Flags.
        /// </summary>
        public long Flags
        {
            get {
                return dataObject.flags;
            }
            set {
                dataObject.flags = value;
            }
        }
    }

    /// <summary>
    /// This class represents a list of FenteLor.blaqitems 
    /// </summary>
    public class BlaqItemList : global::Meldanix.Data.Legacy.DataObjectList<BlaqItem>
    {
    }
}
