/*
 * Models a local cloud cache's settings and usage over a localcloudcache record. It also provides
 * a list type that can be built from any sequence and searched by cache number. Most properties
 * read and write fields unchanged; TimeLimit stores whole hours, and Flags maps the stored long to
 * LocalCloudCacheFlags.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data.Legacy;

using LCCFBM = FenteLor.localcloudcache;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class LocalCloudCache : DataObjectContainer<LCCFBM>
    {
        #region Properties

        public long LocalCloudCacheNum
        {
            get { return (dataObject.lclcloudcachenum); }
            set { dataObject.lclcloudcachenum = value; }
        }

        public string LocalCloudCacheName
        {
            get { return (dataObject.lclcloudcachename); }
            set { dataObject.lclcloudcachename = value; }
        }

        public string LocalCloudCachePath
        {
            get { return (dataObject.lclcloudcachepath); }
            set { dataObject.lclcloudcachepath = value; }
        }

        public long MaxSize
        {
            get { return (dataObject.maxsize); }
            set { dataObject.maxsize = value; }
        }

        public long MinSize
        {
            get { return (dataObject.minsize); }
            set { dataObject.minsize = value; }
        }

        /// <summary>
        /// Stored as a whole number of hours, and the setter truncates toward zero. For example, 90
        /// minutes is 1.5 hours, is saved as 1, and reads back as one hour. Any span under an hour
        /// saves as 0.
        /// </summary>
        public TimeSpan TimeLimit
        {
            get { return TimeSpan.FromHours(dataObject.timelimit); }
            set { dataObject.timelimit = (long)value.TotalHours; }
        }

        public long CurrentSize
        {
            get { return (dataObject.currentsize); }
            set { dataObject.currentsize = value; }
        }

        public LocalCloudCacheFlags Flags
        {
            get { return (LocalCloudCacheFlags)dataObject.flags; }
            set { dataObject.flags = (long)value; }
        }
        #endregion Properties
    }

    public class LocalCloudCacheList : DataObjectList<LocalCloudCache>
    {
        public LocalCloudCacheList()
        {
        }

        /// <summary>
        /// Fills the new list from an existing sequence through the base constructor.
        /// </summary>
        public LocalCloudCacheList(IEnumerable<LocalCloudCache> range)
            : base(range)
        {
        }

        /// <summary>
        /// Linear scan in list order. The first cache whose number matches wins, and null means no
        /// match, which includes an empty list.
        /// </summary>
        public LocalCloudCache FindByCacheNum(long localCloudCacheNum)
        {
            foreach (LocalCloudCache localCloudCache in this)
            {
                if (localCloudCache.LocalCloudCacheNum == localCloudCacheNum)
                {
                    return localCloudCache;
                }
            }

            return null;
        }
    }
}
