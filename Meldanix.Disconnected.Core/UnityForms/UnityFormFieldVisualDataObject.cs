/*
 * Maps a row of the uffieldvisual table for LINQ to SQL and copies it onto a
 * FenteLor.uffieldvisual object. Its four-part key includes ImageDocumentID. That value is also
 * reachable through the unmapped imageitemnum alias, which LoadDataObject uses when copying.
 */
using System.Data.Linq.Mapping;

using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// uffieldvisual
    /// </summary>
    [Table(Name = "uffieldvisual")]
    public sealed class UnityFormFieldVisualDataObject
            : GenericDisconnectedObject<UnityFormFieldVisualDataObject>, Data.IDataObject
    {
        #region Properties

        [Column( IsPrimaryKey = true )]
        public long ufformnum
        {
            get { return GetValue<long>(); }
            set { SetValue("ufformnum", value); }
        }

        [Column( IsPrimaryKey = true )]
        public long formrevnum
        {
            get { return GetValue<long>(); }
            set { SetValue("formrevnum", value); }
        }

        /// <summary>
        /// Unlike in uffieldexp, uffieldkey is not part of the key here, so several rows with
        /// different uffieldvisualkey values may share one uffieldkey.
        /// </summary>
        [Column]
        public string uffieldkey
        {
            get { return GetValue<string>(); }
            set { SetValue("uffieldkey", value); }
        }

        [Column( IsPrimaryKey = true )]
        public string uffieldvisualkey
        {
            get { return GetValue<string>(); }
            set { SetValue("uffieldvisualkey", value); }
        }

        [Column]
        public long flags
        {
            get { return GetValue<long>(); }
            set { SetValue("flags", value); }
        }

        [Column]
        public long secured
        {
            get { return GetValue<long>(); }
            set { SetValue("secured", value); }
        }

        /// <summary>
        /// This key column is marked with Resolve naming DocumentDataObject. UpdateCheck.Never
        /// keeps it out of LINQ to SQL's conflict check.
        /// </summary>
        [Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
        [Resolve( typeof( Data.Obsolete.DocumentDataObject ) )]
        public long ImageDocumentID
        {
            get { return GetValue<long>(); }
            set { SetValue("ImageDocumentID", value); }
        }

        /// <summary>
        /// The DbType gives a default of 0 that applies when LINQ to SQL creates the schema.
        /// LoadDataObject does not copy this column.
        /// </summary>
        [Column( DbType = "bigint not null default '0'" )]
        public long RemoteImageDocumentID
        {
            get { return GetValue<long>(); }
            set { SetValue("RemoteImageDocumentID", value); }
        }

        /// <summary>
        /// This property has no Column attribute, so LINQ to SQL ignores it. It reads and writes
        /// ImageDocumentID directly, so setting imageitemnum to 42 makes ImageDocumentID 42.
        /// </summary>
        public long imageitemnum
        {
            get { return ImageDocumentID; }
            set { ImageDocumentID = value; }
        }

        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL",
            CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return this.GetTimestamp(); }
            set { this.SetTimestamp(value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies six columns plus imageitemnum, which carries ImageDocumentID.
        /// RemoteImageDocumentID and Timestamp are not copied, and a null or other argument type
        /// throws.
        /// </summary>
        public void LoadDataObject( Meldanix.Data.DataObject dataObject )
        {
            if ( dataObject is FenteLor.uffieldvisual obj )
            {
                obj.ufformnum = this.ufformnum;
                obj.formrevnum = this.formrevnum;
                obj.uffieldkey = this.uffieldkey;
                obj.uffieldvisualkey = this.uffieldvisualkey;
                obj.flags = this.flags;
                obj.secured = this.secured;
                obj.imageitemnum = this.imageitemnum;

                return;
            }

            throw new System.Exception();
        }

        #endregion
    }
}
