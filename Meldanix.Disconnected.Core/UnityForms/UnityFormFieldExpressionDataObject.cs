/*
 * Maps a row of the uffieldexp table for LINQ to SQL, keyed by ufformnum, formrevnum and
 * uffieldkey, and copies it onto a FenteLor.uffieldexp object.
 */
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// uffieldexp
    /// </summary>
    [Table(Name = "uffieldexp")]
    public sealed class UnityFormFieldExpressionDataObject
            : GenericDisconnectedObject<UnityFormFieldExpressionDataObject>, Data.IDataObject
    {

        #region Properties

        /// <summary>
        /// This is the first of three key columns. Rows 10/1/A and 10/2/A are distinct, so each
        /// formrevnum under one ufformnum keeps its own row for the same uffieldkey.
        /// </summary>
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

        [Column( IsPrimaryKey = true )]
        public string uffieldkey
        {
            get { return GetValue<string>(); }
            set { SetValue("uffieldkey", value); }
        }

        [Column]
        public string uffieldexpression
        {
            get { return GetValue<string>(); }
            set { SetValue("uffieldexpression", value); }
        }

        /// <summary>
        /// seqnum is plain data here, not part of the key, so the same seqnum may appear under
        /// different field keys.
        /// </summary>
        [Column]
        public long seqnum
        {
            get { return GetValue<long>(); }
            set { SetValue("seqnum", value); }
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
        /// Copies the three key columns and the two data columns but leaves out Timestamp. Any
        /// other target type, or null, throws a plain Exception.
        /// </summary>
        public void LoadDataObject( Meldanix.Data.DataObject dataObject )
        {
            if ( dataObject is FenteLor.uffieldexp obj )
            {
                obj.ufformnum = this.ufformnum;
                obj.formrevnum = this.formrevnum;
                obj.uffieldkey = this.uffieldkey;
                obj.uffieldexpression = this.uffieldexpression;
                obj.seqnum = this.seqnum;

                return;
            }

            throw new System.Exception();
        }

        #endregion
    }
}
