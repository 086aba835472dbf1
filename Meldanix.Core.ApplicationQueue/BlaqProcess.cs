using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System;
using System.Data.SqlTypes;
using global::Meldanix.Data;
using global::Meldanix.Data.StaticQuery;
using global::FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    /// <summary>
    /// Wraps one blaqprocess row. A process belongs to an application through BlaqAppNum, and users
    /// see it only through a matching blaqprocxusergrp row for one of their groups.
    /// </summary>
    public class BlaqProcess : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqprocess>
    {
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
        /// Get or set value for BlaqAppNum.
        /// </summary>
        public long BlaqAppNum
        {
            get {
                return dataObject.blaqappnum;
            }
            set {
                dataObject.blaqappnum = value;
            }
        }
        
        /// <summary>
        /// Get or set value for BlaqProcessName.
        /// </summary>
        public string BlaqProcessName
        {
            get {
                return dataObject.blaqprocessname;
            }
            set {
                dataObject.blaqprocessname = value;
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
    /// This class represents a list of FenteLor.blaqprocess 
    /// </summary>
    public class BlaqProcessList : global::Meldanix.Data.Legacy.DataObjectList<BlaqProcess>
    {
    }
}
