using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System;
using System.Data.SqlTypes;
using global::Meldanix.Data;
using global::Meldanix.Data.StaticQuery;
using global::FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    /// <summary>
    /// Wraps one blaqprocxusergrp row linking a process to a user group; these rows decide which
    /// processes GetProcessList and GetProcess return for the session user.
    /// </summary>
    public class BlaqProcXUserGrp : global::Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.blaqprocxusergrp>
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
        /// Get or set value for UserGroupNum.
        /// </summary>
        public long UserGroupNum
        {
            get {
                return dataObject.usergroupnum;
            }
            set {
                dataObject.usergroupnum = value;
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
    /// This class represents a list of FenteLor.blaqprocxusergrp 
    /// </summary>
    public class BlaqProcXUserGrpList : global::Meldanix.Data.Legacy.DataObjectList<BlaqProcXUserGrp>
    {
    }
}
