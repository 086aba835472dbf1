/*
 * Records which physical platter is mounted at which path and when. The three-argument constructor
 * chains to the two-argument one, so the timestamp is set in both cases.
 */
using System;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Internal structure that stores the platter mounting time stamp
    /// </summary>
    internal class MountInfo
    {
        internal MountInfo(DGPlatterID platterID, string mountPath)
        {
            this.PlatterID = platterID;
            this.MountPath = mountPath;
            // Local clock time, taken when the object is created, not when the mount itself
            // happened.
            this.TimeMounted = DateTime.Now;
        }

        internal MountInfo(DGPlatterID platterID, string mountPath, bool isUsingDDS) : this(platterID, mountPath)
        {
            this.IsUsingDDS = isUsingDDS;
        }

        internal DGPlatterID PlatterID { get; private set; }

        internal DateTime TimeMounted { get; private set; }

        internal bool IsUsingDDS { get; private set; }

        /// <summary>
        /// Unlike the other properties, this one can be reassigned after construction.
        /// </summary>
        internal string MountPath { get; set; }
    }
}
