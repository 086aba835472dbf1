/*
 * Maps a row of the ufactionlookup table for LINQ to SQL and copies its key columns onto a
 * FenteLor.ufactionlookup object.
 */
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// ufactionlookup
    /// </summary>
    [Table(Name = "ufactionlookup")]
    public sealed class UnityFormActionLookupDataObject
            : GenericDisconnectedObject<UnityFormActionLookupDataObject>, Data.IDataObject
    {

        #region Properties

        /// <summary>
        /// Together with keytypenum this forms a composite key, so rows 5/1 and 5/2 are distinct
        /// but a second 5/1 is not.
        /// </summary>
        [Column( IsPrimaryKey = true )]
        public long ufactionnum
        {
            get { return GetValue<long>(); }
            set { SetValue("ufactionnum", value); }
        }

        [Column(IsPrimaryKey = true)]
        public long keytypenum
        {
            get { return GetValue<long>(); }
            set { SetValue("keytypenum", value); }
        }

        /// <summary>
        /// The database generates this rowversion value. LINQ to SQL checks it on update for
        /// optimistic concurrency and reloads it after each insert or update.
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
        /// Any type other than FenteLor.ufactionlookup, including null, fails the pattern match and
        /// ends in an Exception with no message. Timestamp is not copied.
        /// </summary>
        public void LoadDataObject( Meldanix.Data.DataObject dataObject )
        {
            if ( dataObject is FenteLor.ufactionlookup obj )
            {
                obj.ufactionnum = this.ufactionnum;
                obj.keytypenum = this.keytypenum;

                return;
            }

            throw new System.Exception();
        }

        #endregion
    }
}
