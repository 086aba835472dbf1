using System;

using Meldanix.Data.Legacy;

using OaServerFBM = FenteLor.oaserver;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// One object-archive server entry, tied to a disk group and a physical platter, with its
    /// connection and login settings.
    /// </summary>
    public class OaServer : DataObjectContainer<OaServerFBM>, ICloneable, IDataIndexedById<long>, ICoreObjectIndexedById<long>
    {
        #region Properties
        public long ID
        {
            get { return dataObject.oaservernum; }
            set { dataObject.oaservernum = value; }
        }

        public long DiskgroupId
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        public long PhysicalPlatterId
        {
            get { return dataObject.physicalplatternum; }
            set { dataObject.physicalplatternum = value; }
        }

        /// <summary>
        /// The name of the machine hosting the original (non-cached) object archive.
        /// For Exceed and Transact, this is the CIFS name. For Cache, it is the Transer name.
        /// </summary>
        public string ObOaServerName
        {
            get { return dataObject.oboaservername; }
            set { dataObject.oboaservername = value; }
        }

        public string OaServerName
        {
            get { return dataObject.oaservername; }
            set { dataObject.oaservername = value; }
        }

        /// <summary>
        /// The name of the volume registered on a specific server. This is treated as
        /// a pure string name. If there are server-supported heterogeneous path name
        /// formats in the future, we will have to build some abstraction here on top of that.
        /// </summary>
        public string OaVolumeListName
        {
            get { return dataObject.oavolumelistname; }
            set { dataObject.oavolumelistname = value; }
        }

        public long OaPort
        {
            get { return dataObject.oaport; }
            set { dataObject.oaport = value; }
        }

        public string OaUserName
        {
            get { return dataObject.oausername; }
            set { dataObject.oausername = value; }
        }

        public string OaPassword
        {
            get { return dataObject.oapassword; }
            set { dataObject.oapassword = value; }
        }

        /// <summary>
        /// If the object archive connection is idle for the specified amount of seconds,
        /// the connection can be closed and the connection port can be made available for
        /// another connection.
        /// </summary>
        public long IdleTimeout
        {
            get { return dataObject.idletimeout; }
            set { dataObject.idletimeout = value; }
        }

        /// <summary>
        /// The raw flag word; use IsFlagSet to test single flags.
        /// </summary>
        public long AllFlags
        {
            get { return (dataObject.flags); }
            set { dataObject.flags = value; }
        }
        #endregion Properties

        /// <summary>
        /// Returns true if the specified flag is set.
        /// </summary>
        public bool IsFlagSet(OAServerFlags f)
        {
            // True if any bit of f is set, so a mask of several flags matches when any one of them
            // is present.
            return ((dataObject.flags & (long)f) != 0);
        }

        #region Constructor (s)

        public OaServer()
        {
        }

        /// <summary>
        /// Keeps the given record itself, not a copy, so changes through this object reach the
        /// caller's record.
        /// </summary>
        public OaServer(OaServerFBM server)
        {
            dataObject = server;
        }
        #endregion Constructor (s)

        #region ICloneable Members

        /// <summary>
        /// Duplicates all member values including the underlying data object
        /// </summary>
        /// <remarks>
        /// If you want to copy member variables without duplicating the data object (ex: copy
        /// to an in-memory cache?) you can call Object.MemberwiseClone(), or you can do it yourself.
        /// </remarks>
        public object Clone()
        {
            // The shallow copy shares the record with this object until the next line swaps in a
            // clone of it.
            OaServer clone = (OaServer)this.MemberwiseClone();
            // Without cloning the record, both objects would write to the same record.
            clone.dataObject = (OaServerFBM)this.dataObject.Clone();
            return clone;
        }
        #endregion ICloneable Members
    }
}
