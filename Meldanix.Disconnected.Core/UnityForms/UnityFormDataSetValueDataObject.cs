/*
 * Maps a row of the ufdatasetvalues table for LINQ to SQL and copies its three data columns onto a
 * FenteLor.ufdatasetvalues object.
 */
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// ufdatasetvalues
    /// </summary>
    [Table(Name = "ufdatasetvalues")]
    public sealed class UnityFormDataSetValueDataObject
            : GenericDisconnectedObject<UnityFormDataSetValueDataObject>, Data.IDataObject
    {

        #region Properties

        /// <summary>
        /// ufdatasetnum and seqnum make up the key, so one ufdatasetnum can hold many values told
        /// apart by seqnum, for example 7/1 and 7/2.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public long ufdatasetnum
        {
            get { return this.GetValue<long>(); }
            set { this.SetValue("ufdatasetnum", value); }
        }

        /// <summary>
        /// This column is not part of the key, so two rows may carry the same value text.
        /// </summary>
        [Column]
        public string ufdatasetvalue
        {
            get { return this.GetValue<string>(); }
            set { this.SetValue("ufdatasetvalue", value); }
        }

        [Column( IsPrimaryKey = true )]
        public long seqnum
        {
            get { return this.GetValue<long>(); }
            set { this.SetValue("seqnum", value); }
        }

        /// <summary>
        /// Rowversion concurrency token, which LoadDataObject does not copy.
        /// </summary>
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
        /// Only FenteLor.ufdatasetvalues is accepted; any other type, null included, throws.
        /// </summary>
        public void LoadDataObject( Meldanix.Data.DataObject dataObject )
        {
            if ( dataObject is FenteLor.ufdatasetvalues obj )
            {
                obj.ufdatasetnum = this.ufdatasetnum;
                obj.ufdatasetvalue = this.ufdatasetvalue;
                obj.seqnum = this.seqnum;

                return;
            }

            throw new System.Exception();
        }

        #endregion
    }
}
