/*
 * Maps the mpsettings table: a generated mpsettingsnum key, two date columns, and four further
 * long values. Each public property reads its private field and writes through
 * setFieldIfDifferent. InitializeColumns hands the mapper a delegate that binds those same fields
 * by reference to the Columns entries. The runtime's type initialization builds the static
 * _tableDef from initTableDef before Columns reads it. SetMaxnumKey assigns a key from the legacy
 * generator only while mpsettingsnum is zero.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class mpsettings : DataObject
    {
        private long _mpsettingsnum;
        /// <summary>
        /// Both sync dates start at the shared default date from Default, so an object never loaded
        /// or assigned a date still holds that value.
        /// </summary>
        private System.DateTime _mpsystemsync = Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _mpitemsync = Default.ONBASE_DEFAULT_DATETIME;
        private long _tokenlifetime;
        private long _itemtypenum;
        private long _maxuploadbitrate;
        private long _captionitemtypenum;
        /// <summary>
        /// Holds TableName's cached result; null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition, so no per-instance state affects the table layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long mpsettingsnum 
        {
            get { return this._mpsettingsnum; }
            // A key written here by hand before SetMaxnumKey runs is kept, since SetMaxnumKey
            // replaces only a zero key.
            set { this.setFieldIfDifferent<long>(ref this._mpsettingsnum, value, nameof(mpsettingsnum)); }
        }

        public System.DateTime mpsystemsync
        {
            get { return this._mpsystemsync; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _mpsystemsync, value, nameof(mpsystemsync)); }
        }

        public System.DateTime mpitemsync
        {
            get { return this._mpitemsync; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _mpitemsync, value, nameof(mpitemsync)); }
        }

        public long tokenlifetime 
        {
            get { return this._tokenlifetime; }
            set { this.setFieldIfDifferent<long>(ref this._tokenlifetime, value, nameof(tokenlifetime)); }
        }

        public long itemtypenum 
        {
            get { return this._itemtypenum; }
            set { this.setFieldIfDifferent<long>(ref this._itemtypenum, value, nameof(itemtypenum)); }
        }

        public long maxuploadbitrate 
        {
            get { return this._maxuploadbitrate; }
            set { this.setFieldIfDifferent<long>(ref this._maxuploadbitrate, value, nameof(maxuploadbitrate)); }
        }

        public long captionitemtypenum 
        {
            get { return this._captionitemtypenum; }
            set { this.setFieldIfDifferent<long>(ref this._captionitemtypenum, value, nameof(captionitemtypenum)); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(mpsettings).Name gives "mpsettings", the same string initTableDef
                    // passes to TableDefinition.
                    _tableName = typeof(mpsettings).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn call per column, each pairing a ref field with its Columns entry. A
            // new column needs a field, a property, a ColumnDefinition, a Columns entry and a line
            // here, or this delegate will not map it.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _mpsettingsnum, Columns.MPSETTINGSNUM);
                objectMapper.MapColumn(ref _mpsystemsync, Columns.MPSYSTEMSYNC);
                objectMapper.MapColumn(ref _mpitemsync, Columns.MPITEMSYNC);
                objectMapper.MapColumn(ref _tokenlifetime, Columns.TOKENLIFETIME);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _maxuploadbitrate, Columns.MAXUPLOADBITRATE);
                objectMapper.MapColumn(ref _captionitemtypenum, Columns.CAPTIONITEMTYPENUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a fresh object has mpsettingsnum 0, so the call stores
            // GenerateLegacyKey(dataSourceName, LegacyKeys.MPSettingsNum). If that key is nonzero,
            // a later call leaves it alone.
            if (this.mpsettingsnum == 0)
            {
                this.mpsettingsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPSettingsNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region Initialization
            // Only mpsettingsnum is primary and has a nonzero MaxNumKey. The two sync columns use
            // DataType.DateTime, and the other five use NumUint4 while their fields are long.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
            new ColumnDefinition("mpsettingsnum", Meldanix.Data.DataType.NumUint4) { Property="_mpsettingsnum", IsPrimary=true, IsIdentity=false, MaxNumKey=858 }, 
            new ColumnDefinition("mpsystemsync", Meldanix.Data.DataType.DateTime) { Property="_mpsystemsync", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("mpitemsync", Meldanix.Data.DataType.DateTime) { Property="_mpitemsync", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("tokenlifetime", Meldanix.Data.DataType.NumUint4) { Property="_tokenlifetime", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.NumUint4) { Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("maxuploadbitrate", Meldanix.Data.DataType.NumUint4) { Property="_maxuploadbitrate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("captionitemtypenum", Meldanix.Data.DataType.NumUint4) { Property="_captionitemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };

            // Unique index on columns[0], the key column. It depends on array position, so
            // reordering the entries above would point it at a different column.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("mpsettings1", new ColumnDefinition[] { columns[0] }, DbSpace.PUBLIC) { IsUnique=true }, 
            };

            return new Meldanix.Data.TableDefinition("mpsettings", columns, indexes, DbSpace.PUBLIC, typeof(mpsettings), "dranerel");
            #endregion
        }

        public mpsettings()
        {
            #region Initialize Non-Default Fields
            #endregion
        }
        public static class Columns
        {
            /// <summary>
            /// These name strings repeat the ones in initTableDef and ColumnNames by hand; nothing
            /// in this file ties the three copies together.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MPSETTINGSNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpsettingsnum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn MPSYSTEMSYNC = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("mpsystemsync", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn MPITEMSYNC = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("mpitemsync", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TOKENLIFETIME = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tokenlifetime", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MAXUPLOADBITRATE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxuploadbitrate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CAPTIONITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("captionitemtypenum", _tableDef);
            /// <summary>
            /// Declared last so that, with static fields initialized in textual order, all seven
            /// entries are already set; the markers give each column's position.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
            ((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				mpsettings.Columns.MPSETTINGSNUM                /* 0*/,
				mpsettings.Columns.MPSYSTEMSYNC                 /* 1*/,
				mpsettings.Columns.MPITEMSYNC                   /* 2*/,
				mpsettings.Columns.TOKENLIFETIME                /* 3*/,
				mpsettings.Columns.ITEMTYPENUM                  /* 4*/,
				mpsettings.Columns.MAXUPLOADBITRATE             /* 5*/,
				mpsettings.Columns.CAPTIONITEMTYPENUM           /* 6*/
            });
        }
        /// <summary>
        /// Compile-time constants, usable in attribute arguments or switch labels, where the
        /// readonly Columns fields cannot appear.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPSETTINGSNUM = "mpsettingsnum";
            public const string MPSYSTEMSYNC = "mpsystemsync";
            public const string MPITEMSYNC = "mpitemsync";
            public const string TOKENLIFETIME = "tokenlifetime";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string MAXUPLOADBITRATE = "maxuploadbitrate";
            public const string CAPTIONITEMTYPENUM = "captionitemtypenum";
        }
    }
}
