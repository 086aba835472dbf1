/*
 * Maps one row of the ufformrev table, a form revision tied to a document, for the disconnected
 * store, and copies its values into the legacy ufformrev object. Each property keeps its value
 * through the base GetValue/SetValue under a key equal to its own name. The key is DocumentID,
 * ufformnum and formrevnum together.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Public;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufformrev")]
    public sealed class UnityFormRevisionDataObject : GenericDisconnectedObject<UnityFormRevisionDataObject>, IDataObject, IWithDocumentID
    {
        /// <summary>
        /// UpdateCheck.Never leaves DocumentID out of the concurrency check on update.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType ="bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Resolve(typeof(Core.Data.Obsolete.DocumentDataObject))]
        public long DocumentID { get { return GetValue<long>("DocumentID"); } set { SetValue("DocumentID", value); } }

        /// <summary>
        /// Tables created from this mapping give the column a default of 0.
        /// </summary>
        [Column(DbType = "bigint not null default '0'")]
        public long RemoteDocumentID { get { return GetValue<long>("RemoteDocumentID"); } set { SetValue("RemoteDocumentID", value); } }

        [Column(IsPrimaryKey = true)]
        public long ufformnum { get { return GetValue<long>("ufformnum"); } set { SetValue("ufformnum", value); } }

        [Column(IsPrimaryKey = true)]
        public long formrevnum { get { return GetValue<long>("formrevnum"); } set { SetValue("formrevnum", value); } }

        /// <summary>
        /// itemnum is not a mapped column; it reads and writes DocumentID.
        /// </summary>
        public long itemnum { get { return DocumentID; } set { DocumentID = value; } }

        [Column]
        public long flags { get { return GetValue<long>("flags"); } set { SetValue("flags", value); } }

        [Column]
        public long lastmodifieduser { get { return GetValue<long>("lastmodifieduser"); } set { SetValue("lastmodifieduser", value); } }

        [Column]
        public DateTime lastmodifieddate { get { return Utility.EpochToDateTime(GetValue<long>("lastmodifieddate")); } set { SetValue("lastmodifieddate", Utility.DateTimeToEpoch(value)); } }

        [Column]
        public long ufthemenum { get { return GetValue<long>("ufthemenum"); } set { SetValue("ufthemenum", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // Both accessors hand off to the base class's timestamp storage.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Throws a plain Exception when the argument is not a ufformrev, null included;
        /// RemoteDocumentID and Timestamp are not copied, and itemnum carries DocumentID.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufformrev ObsoleterType = dataObject as ufformrev;

            if (ObsoleterType is ufformrev == false)
                throw new Exception();


            ObsoleterType.ufformnum = this.ufformnum;
            ObsoleterType.formrevnum = this.formrevnum;
            ObsoleterType.itemnum = this.itemnum;
            ObsoleterType.flags = this.flags;
            ObsoleterType.lastmodifieduser = this.lastmodifieduser;
            ObsoleterType.lastmodifieddate = this.lastmodifieddate;
            ObsoleterType.ufthemenum = this.ufthemenum;
        }
    }
}
