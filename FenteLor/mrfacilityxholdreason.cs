/*
 * Maps the mrfacilityxholdreason table, which links a facilitynum to a holdreasonnum with a
 * seqnum, onto a serializable DataObject. The TableDefinition built by the static initializer is
 * shared by the Columns handles, GetTableDefinition and the InitializeColumns map action. There is
 * no primary column and SetMaxnumKey is empty. Unlike the other tables shown, both its single
 * index and the table itself are placed in DbSpace.Index.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;

namespace FenteLor
{
    /// <summary>
    /// DataObject version of FenteLor.mrfacilityxholdreason.
    /// </summary>
    [Serializable]
    public sealed class mrfacilityxholdreason : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Created once during static initialization. Columns reads it, so initTableDef must not
        /// reach into Columns.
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
            /// Handle names must match initTableDef and ColumnNames exactly.
            /// </summary>
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn HOLDREASONNUM = DatabaseColumn.Create<IntegerColumn>("holdreasonnum", _tableDef);
            /// <summary>
            /// seqnum is an ordinary integer column and is not part of the index.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                FACILITYNUM,
                HOLDREASONNUM,
                SEQNUM
            });
        }
    
        public static class ColumnNames
        {
            public const string FACILITYNUM = "facilitynum";
            public const string HOLDREASONNUM = "holdreasonnum";
            public const string SEQNUM = "seqnum";
        }
        #endregion
    
        /// <summary>
        /// Long fields starting at 0, filled by the mapper through the refs in InitializeColumns.
        /// </summary>
        private long _facilitynum;
        private long _holdreasonnum;
        private long _seqnum;
        
        public long facilitynum
        {
            get { return _facilitynum; }
            // Same setter pattern as the other files: field by ref, value and property name passed
            // to setFieldIfDifferent.
            set { setFieldIfDifferent(ref _facilitynum, value, nameof(facilitynum)); }
        }

        public long holdreasonnum
        {
            get { return _holdreasonnum; }
            set { setFieldIfDifferent(ref _holdreasonnum, value, nameof(holdreasonnum)); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
        }
        
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Caches the CLR type name, "mrfacilityxholdreason", as the table name.
                if (_tableName == null) _tableName = typeof(mrfacilityxholdreason).Name;
                return _tableName;
            }
        }
    
        /// <summary>
        /// Registers the map action, which ties each of the three fields to its Columns handle when
        /// the builder runs it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // ReSharper disable once ObjectCreationAsStatement
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                    objectMapper.MapColumn(ref _holdreasonnum, Columns.HOLDREASONNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                });
        }
    
    
        /// <summary>
        /// Empty because no column is primary or has a MaxNumKey. All three values come from the
        /// caller.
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
                new Meldanix.Data.ColumnDefinition("facilitynum", DataType.Integer)
                {
                    // All three columns are non-primary with MaxNumKey 0. Property spells the
                    // backing field name.
                    Property = "_facilitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("holdreasonnum", DataType.Integer)
                {
                    Property = "_holdreasonnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("seqnum", DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
        
            // Covers facilitynum and holdreasonnum by array position and sets no IsUnique. seqnum
            // is left out of the index.
            var indexes = new Meldanix.Data.IndexDefinition[]
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.IndexDefinition("mrfacilityxholdreason1", new []
                {
                    columns[0]
, columns[1]                }, DbSpace.Index)
                
            };
        
            // Passes DbSpace.Index as the table's space too, where the other three files pass
            // DbSpace.Table.
            return new Meldanix.Data.TableDefinition(TableName,
                                                   columns,
                                                   indexes,
                                                   DbSpace.Index,
                                                   typeof(mrfacilityxholdreason),
                                                   "dranerel");
        }
    }
}
