/*
 * Wraps one row of the blaqbatches data object behind typed properties and can turn it into a
 * Meldanix element for code that consumes elements instead of data objects. GetElement copies four
 * of the row's values into the element's property dictionary under the key constants below.
 * BlaqBatchList.GetElementList repeats that for each batch it holds and collects the results under
 * one list element.
 */
using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System;
using System.Collections;
using System.Data.SqlTypes;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    public class BlaqBatch : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqbatches>
    {
        /// <summary>
        /// Element name and property keys used by GetElement; anything reading the element must
        /// look values up by these exact strings, including the mixed case of the process-number
        /// key.
        /// </summary>
        private const string ELEMENTBATCH = "blaqbatch";
        private const string KEYPROCESSNUM = "blaqProcessnum";
        private const string KEYBATCHNUM = "blaqbatchnum";
        private const string KEYBATCHNAME = "blaqbatchname";
        private const string KEYSTATUS = "status";
        private const string KEYFLAGS = "flags";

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
        /// Get or set value for BlaqBatchNum.
        /// </summary>
        public long BlaqBatchNum
        {
            get {
                // The property is named BlaqBatchNum but reads and writes the data object's
                // batchnum field.
                return dataObject.batchnum;
            }
            set {
                dataObject.batchnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BlaqBatchName.
        /// </summary>
        public string BlaqBatchName
        {
            get {
                return dataObject.batchname;
            }
            set {
                dataObject.batchname = value;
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
        
        public Meldanix.Types.Element GetElement ()
        {
            // Each key is added once through IDictionary.Add, whose contract rejects a key that is
            // already present, so adding a second value under one of these keys would throw
            // instead of overwriting.
            Meldanix.Types.Element element = new Meldanix.Types.Element(MeldanixCoreApplicationQueue.BlaqBatch.ELEMENTBATCH);
            ((IDictionary)element.Properties).Add(MeldanixCoreApplicationQueue.BlaqBatch.KEYBATCHNAME, BlaqBatchName);
            ((IDictionary)element.Properties).Add(MeldanixCoreApplicationQueue.BlaqBatch.KEYBATCHNUM, BlaqBatchNum);
            ((IDictionary)element.Properties).Add(MeldanixCoreApplicationQueue.BlaqBatch.KEYFLAGS, Flags);
            ((IDictionary)element.Properties).Add(MeldanixCoreApplicationQueue.BlaqBatch.KEYPROCESSNUM, BlaqProcessNum);
            return element;
        }
    }

    /// <summary>
    /// This class represents a list of FenteLor.blaqbatches 
    /// </summary>
    public class BlaqBatchList : global::Meldanix.Data.Legacy.DataObjectList<BlaqBatch>
    {
        public Meldanix.Types.ElementList GetElementList ()
        {
            // Batches are added in the list's own enumeration order; an empty list yields an empty
            // "blaqbatchlist" element, not null.
            Meldanix.Types.ElementList elementList = new Meldanix.Types.ElementList("blaqbatchlist");
            
            foreach (BlaqBatch blaqBatch in this)
            {
                elementList.Add(blaqBatch.GetElement());
            }

            return elementList;
        }
    }
}
