/*
 * Maps the two-column mrdocumentattachjobitem table, which pairs an mrdocattachjobnum with an
 * itemnum, onto a serializable DataObject. As in the job class, one TableDefinition built in a
 * static initializer is shared by the Columns handles, GetTableDefinition and the
 * InitializeColumns map action. No column is primary and SetMaxnumKey does nothing, so both values
 * come from whoever fills the object. The only index is a unique composite over the pair.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;

namespace FenteLor
{
    /// <summary>
    /// DataObject version of FenteLor.mrdocumentattachjobitem.
    /// </summary>
    [Serializable]
    public sealed class mrdocumentattachjobitem : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Created once during static initialization. Columns reads it, so initTableDef must not
        /// touch Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #region DataObject implementation
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        public static class Columns
        {
            /// <summary>
            /// Has the same name and integer type as the primary key column of mrdocumentattachjob.
            /// </summary>
            public static readonly IntegerColumn MRDOCATTACHJOBNUM = DatabaseColumn.Create<IntegerColumn>("mrdocattachjobnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                MRDOCATTACHJOBNUM,
                ITEMNUM
            });
        }
    
        public static class ColumnNames
        {
            public const string MRDOCATTACHJOBNUM = "mrdocattachjobnum";
            public const string ITEMNUM = "itemnum";
        }
        #endregion
    
        /// <summary>
        /// Both fields start at 0. Apart from the setters and the object mapper, nothing in this
        /// class assigns them.
        /// </summary>
        private long _mrdocattachjobnum;
        private long _itemnum;
        
        public long mrdocattachjobnum
        {
            get { return _mrdocattachjobnum; }
            set { setFieldIfDifferent(ref _mrdocattachjobnum, value, nameof(mrdocattachjobnum)); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
        }
        
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null) _tableName = typeof(mrdocumentattachjobitem).Name;
                return _tableName;
            }
        }
    
        /// <summary>
        /// When the builder runs the map action, it pairs each field, by ref, with its Columns
        /// handle.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // ReSharper disable once ObjectCreationAsStatement
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _mrdocattachjobnum, Columns.MRDOCATTACHJOBNUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                });
        }
    
    
        /// <summary>
        /// Left empty because no column is primary or carries a MaxNumKey. A new object keeps
        /// whatever values were set on it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
    
    
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    
        internal static TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[]
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("mrdocattachjobnum", DataType.Integer)
                {
                    // Neither column is IsPrimary, so the unique index below is the only
                    // constraint declared on a row.
                    Property = "_mrdocattachjobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("itemnum", DataType.Integer)
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
        
            // One unique index over columns[0] and columns[1]. A given job and item pair is
            // allowed only once, while one job may list many items and one item may appear under
            // many jobs.
            var indexes = new Meldanix.Data.IndexDefinition[]
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.IndexDefinition("mrdocumentattachjobitem1", new []
                {
                    columns[0]
, columns[1]                }, DbSpace.Table) 
                {
                    IsUnique = true
                }
                
            };
        
            // Uses the same storage arguments as the job table: DbSpace.Table and the shared
            // trailing string.
            return new Meldanix.Data.TableDefinition(TableName,
                                                   columns,
                                                   indexes,
                                                   DbSpace.Table,
                                                   typeof(mrdocumentattachjobitem),
                                                   "dranerel");
        }
    }
}
