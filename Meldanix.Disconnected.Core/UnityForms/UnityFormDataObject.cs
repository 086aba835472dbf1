/*
 * Maps a row of the ufform table for LINQ to SQL and keeps each column in the base class through
 * GetValue and SetValue. LoadDataObject copies every mapped column except Timestamp onto a
 * FenteLor.ufform object. Among the row classes here, this is the only one that also implements
 * ICacheable.
 */
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// ufform
    /// </summary>
    [Table(Name = "ufform")]
    public sealed class UnityFormDataObject
            : GenericDisconnectedObject<UnityFormDataObject>, Data.IDataObject, ICacheable
    {
        #region Properties

        /// <summary>
        /// ufformnum is the only key column, so no two rows may share a ufformnum value.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public long ufformnum
        {
            get { return GetValue<long>(); }
            set { SetValue("ufformnum", value); }
        }

        [Column]
        public string formname
        {
            get { return GetValue<string>(); }
            set { SetValue("formname", value); }
        }
        [Column]
        public long maxrevnum
        {
            get { return GetValue<long>(); }
            set { SetValue("maxrevnum", value); }
        }

        [Column]
        public long itemtypenum
        {
            get { return GetValue<long>(); }
            set { SetValue("itemtypenum", value); }
        }

        [Column]
        public long ufformtype
        {
            get { return GetValue<long>(); }
            set { SetValue("ufformtype", value); }
        }

        [Column]
        public long flags
        {
            get { return GetValue<long>(); }
            set { SetValue("flags", value); }
        }

        [Column]
        public long dstype
        {
            get { return GetValue<long>(); }
            set { SetValue("dstype", value); }
        }

        /// <summary>
        /// Uses the same rowversion mapping as the other row types: the database generates it, LINQ
        /// to SQL compares it on update and refreshes it afterwards.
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
        /// Copies the seven data columns in declaration order. A null or differently typed argument
        /// falls through to the Exception, which carries no message, so callers get no hint of the
        /// type they passed.
        /// </summary>
        public void LoadDataObject( Meldanix.Data.DataObject dataObject )
        {
            if ( dataObject is FenteLor.ufform obj )
            {
                obj.ufformnum = this.ufformnum;
                obj.formname = this.formname;
                obj.maxrevnum = this.maxrevnum;
                obj.itemtypenum = this.itemtypenum;
                obj.ufformtype = this.ufformtype;
                obj.flags = this.flags;
                obj.dstype = this.dstype;

                return;
            }

            throw new System.Exception();
        }

        #endregion
    }
}
