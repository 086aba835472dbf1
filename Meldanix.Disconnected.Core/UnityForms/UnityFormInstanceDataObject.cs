/*
 * Maps a row of the ufforminstance table for LINQ to SQL and copies it onto a
 * FenteLor.ufforminstance object. The key combines DocumentID with ufinstancetype and ufitemtype,
 * while ufformnum and formrevnum are plain columns. DocumentID is also exposed through the
 * unmapped itemnum alias, which LoadDataObject reads.
 */
using System.Data.Linq.Mapping;

using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// ufforminstance
    /// </summary>
    [Table(Name = "ufforminstance")]
    public sealed class UnityFormInstanceDataObject
            : GenericDisconnectedObject<UnityFormInstanceDataObject>, Data.IDataObject, IWithDocumentID
    {

        #region Properties

        /// <summary>
        /// This key column is marked with Resolve naming DocumentDataObject, and UpdateCheck.Never
        /// leaves it out of conflict checks. It backs the class's IWithDocumentID implementation.
        /// </summary>
        [Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
        [Resolve( typeof( Data.Obsolete.DocumentDataObject ) )]
        public long DocumentID
        {
            get { return GetValue<long>(); }
            set { SetValue("DocumentID", value); }
        }

        /// <summary>
        /// Defaults to 0 in the mapped DbType and is not copied by LoadDataObject.
        /// </summary>
        [Column( DbType = "bigint not null default '0'" )]
        public long RemoteDocumentID
        {
            get { return GetValue<long>(); }
            set { SetValue("RemoteDocumentID", value); }
        }

        /// <summary>
        /// This alias has no Column attribute. Setting itemnum to 42 sets DocumentID to 42, and
        /// reading it returns DocumentID.
        /// </summary>
        public long itemnum
        {
            get { return DocumentID; }
            set { DocumentID = value; }
        }

        [Column]
        public long ufformnum
        {
            get { return GetValue<long>(); }
            set { SetValue("ufformnum", value); }
        }

        [Column]
        public long formrevnum
        {
            get { return GetValue<long>(); }
            set { SetValue("formrevnum", value); }
        }

        /// <summary>
        /// Together with DocumentID and ufitemtype this forms the key, so one DocumentID may hold
        /// several rows, one per ufinstancetype and ufitemtype pair.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public long ufinstancetype
        {
            get { return GetValue<long>(); }
            set { SetValue("ufinstancetype", value); }
        }

        [Column(IsPrimaryKey = true)]
        public long ufitemtype
        {
            get { return GetValue<long>(); }
            set { SetValue("ufitemtype", value); }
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
        /// Writes itemnum, that is DocumentID, plus the four other columns. A null or any other
        /// argument type throws.
        /// </summary>
        public void LoadDataObject( Meldanix.Data.DataObject dataObject )
        {
            if ( dataObject is FenteLor.ufforminstance obj )
            {
                obj.itemnum = itemnum;
                obj.ufformnum = ufformnum;
                obj.formrevnum = formrevnum;
                obj.ufinstancetype = ufinstancetype;
                obj.ufitemtype = ufitemtype;

                return;
            }

            throw new System.Exception();
        }

        #endregion
    }
}
