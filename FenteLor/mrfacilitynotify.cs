/*
 * Maps the mrfacilitynotify table, four integer columns named facilitynum, usernum, notifytype and
 * flags, onto a serializable DataObject. A single TableDefinition built by the static initializer
 * is shared by the Columns handles, GetTableDefinition and the InitializeColumns map action. The
 * table declares no primary column and an empty index array, and SetMaxnumKey generates no key.
 * Nothing in this definition tells two rows with identical values apart.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;

namespace FenteLor
{
    /// <summary>
    /// DataObject version of FenteLor.mrfacilitynotify.
    /// </summary>
    [Serializable]
    public sealed class mrfacilitynotify : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Created once when the type's statics initialize. Columns reads it, so initTableDef must
        /// finish without touching Columns or those handles would see null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #region DataObject implementation
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        /// <summary>
        /// Column objects bound to the shared definition by name. Their names must match
        /// initTableDef and ColumnNames exactly.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn NOTIFYTYPE = DatabaseColumn.Create<IntegerColumn>("notifytype", _tableDef);
            /// <summary>
            /// Flags is mapped as a plain integer. This class defines no meaning for its bits.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists all four handles in the same order as the ColumnDefinition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                FACILITYNUM,
                USERNUM,
                NOTIFYTYPE,
                FLAGS
            });
        }
    
        public static class ColumnNames
        {
            public const string FACILITYNUM = "facilitynum";
            public const string USERNUM = "usernum";
            public const string NOTIFYTYPE = "notifytype";
            public const string FLAGS = "flags";
        }
        #endregion
    
        /// <summary>
        /// Backing fields are long and start at 0. The mapper reaches them through the refs passed
        /// in InitializeColumns.
        /// </summary>
        private long _facilitynum;
        private long _usernum;
        private long _notifytype;
        private long _flags;
        
        public long facilitynum
        {
            get { return _facilitynum; }
            // Like every setter here, it hands the field by ref, the value and the property name
            // to setFieldIfDifferent.
            set { setFieldIfDifferent(ref _facilitynum, value, nameof(facilitynum)); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, nameof(usernum)); }
        }

        public long notifytype
        {
            get { return _notifytype; }
            set { setFieldIfDifferent(ref _notifytype, value, nameof(notifytype)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }
        
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Takes the CLR type name, "mrfacilitynotify", on first read and caches it.
                if (_tableName == null) _tableName = typeof(mrfacilitynotify).Name;
                return _tableName;
            }
        }
    
        /// <summary>
        /// Registers a lambda that the builder runs later. Each call ties one field of this
        /// instance to its Columns handle.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // ReSharper disable once ObjectCreationAsStatement
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _notifytype, Columns.NOTIFYTYPE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
    
    
        /// <summary>
        /// Empty because there is no key column to fill. Rows carry whatever the four properties
        /// hold.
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
                    // None of the four columns is primary or has a MaxNumKey, which is why
                    // SetMaxnumKey has nothing to do. Property names the private field and must
                    // follow any rename.
                    Property = "_facilitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("usernum", DataType.Integer)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("notifytype", DataType.Integer)
                {
                    Property = "_notifytype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
        
            // Empty array, so no index, unique or otherwise, is declared on any of the four
            // columns.
            var indexes = new Meldanix.Data.IndexDefinition[]
            {
                
            };
        
            // Uses DbSpace.Table and the same trailing string as the document attach tables.
            return new Meldanix.Data.TableDefinition(TableName,
                                                   columns,
                                                   indexes,
                                                   DbSpace.Table,
                                                   typeof(mrfacilitynotify),
                                                   "dranerel");
        }
    }
}
