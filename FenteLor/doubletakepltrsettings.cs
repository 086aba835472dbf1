/*
 * Maps rows of the doubletakepltrsettings table: five integer columns held as long and one
 * 50-character iptotarget held as a string. Columns builds typed handles against the static
 * definition from initTableDef, which GetTableDefinition also returns. Setters go through
 * setFieldIfDifferent keyed by ColumnNames, and InitializeColumns binds each private field by
 * reference to its handle. No column is primary, identity or indexed, and SetMaxnumKey does
 * nothing.
 */
using System;
using Meldanix.Data;
using FenteLor;
using static FenteLor.Common.Default;

namespace FenteLor
{
    [System.Serializable]
    public sealed class doubletakepltrsettings : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Reads _tableDef while creating each handle, which makes the outer class's static
        /// initializer run first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn SOURCEPPNUM = DatabaseColumn.Create<IntegerColumn>("sourceppnum", _tableDef);
            public static readonly IntegerColumn TARGETPPNUM = DatabaseColumn.Create<IntegerColumn>("targetppnum", _tableDef);
            public static readonly IntegerColumn ADDRTOTARGET = DatabaseColumn.Create<IntegerColumn>("addrtotarget", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn IPTOTARGET = DatabaseColumn.Create<CharColumn>("iptotarget", _tableDef);


            /// <summary>
            /// Keeps the six handles in the same order as the fields, the map callback and
            /// initTableDef; keep these in step when columns change.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    DISKGROUPNUM,
                    SOURCEPPNUM,
                    TARGETPPNUM,
                    ADDRTOTARGET,
                    FLAGS,
                    IPTOTARGET
                });
        }

        /// <summary>
        /// Holds the names the setters pass along; each must match its column's name in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {            
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string SOURCEPPNUM = "sourceppnum";
            public const string TARGETPPNUM = "targetppnum";
            public const string ADDRTOTARGET = "addrtotarget";
            public const string FLAGS = "flags";
            public const string IPTOTARGET = "iptotarget";
        }

        /// <summary>
        /// Returns the shared static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

        #region column fields

        /// <summary>
        /// Numeric fields start at 0 until set or mapped.
        /// </summary>
        private long _diskgroupnum = 0;
        private long _sourceppnum = 0;
        private long _targetppnum = 0;
        private long _addrtotarget = 0;
        private long _flags = 0;
        /// <summary>
        /// Starts at ONBASE_DEFAULT_STRING; the column allows 50 characters.
        /// </summary>
        private string _iptotarget = ONBASE_DEFAULT_STRING;


        #endregion

        #region Properties

        /// <summary>
        /// Passes the backing field by reference with its column name. For example, targetppnum = 3
        /// hands ref _targetppnum, 3 and "targetppnum" to the base class.
        /// </summary>
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }

        public long sourceppnum
        {
            get { return _sourceppnum; }
            set { setFieldIfDifferent(ref _sourceppnum, value, ColumnNames.SOURCEPPNUM); }
        }

        public long targetppnum
        {
            get { return _targetppnum; }
            set { setFieldIfDifferent(ref _targetppnum, value, ColumnNames.TARGETPPNUM); }
        }

        public long addrtotarget
        {
            get { return _addrtotarget; }
            set { setFieldIfDifferent(ref _addrtotarget, value, ColumnNames.ADDRTOTARGET); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        public string iptotarget
        {
            get { return _iptotarget; }
            set { setFieldIfDifferent(ref _iptotarget, value, ColumnNames.IPTOTARGET); }
        }

        #endregion

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // Fills the cache lazily without a lock. Every reader computes
                // "doubletakepltrsettings" from typeof(doubletakepltrsettings).Name, so concurrent
                // first reads store the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(doubletakepltrsettings).Name;
                }

                return _tableName;
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a callback that captures this instance and maps each field by reference,
            // in Columns.All order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _sourceppnum, Columns.SOURCEPPNUM);
                objectMapper.MapColumn(ref _targetppnum, Columns.TARGETPPNUM);
                objectMapper.MapColumn(ref _addrtotarget, Columns.ADDRTOTARGET);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _iptotarget, Columns.IPTOTARGET);
			});
        }

        /// <summary>
        /// Leaves the body empty, consistent with no primary or identity column and every MaxNumKey
        /// being 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}


        public override bool UseNonStandardKeyGeneration
        { get { return false; } }



        #region Table Definition

        /// <summary>
        /// Built once at type initialization and shared by GetTableDefinition and every handle in
        /// Columns.
        /// </summary>
        [NonSerializedAttribute]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Int columns back long fields; iptotarget is a Char column of length 50. Property
            // names the paired private field.
            ColumnDefinition[] tableColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("diskgroupnum", DataType.Int) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("sourceppnum", DataType.Int) { Property = "_sourceppnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("targetppnum", DataType.Int) { Property = "_targetppnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("addrtotarget", DataType.Int) { Property = "_addrtotarget", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("iptotarget", DataType.Char, 50) { Property = "_iptotarget", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Creates the definition with no indexes, DbSpace.Rows and this type; "dranerel" is
            // passed through as it stands.
            return new TableDefinition("doubletakepltrsettings", tableColumns, new IndexDefinition[0], Meldanix.Data.DbSpace.Rows, typeof(doubletakepltrsettings), "dranerel");
        }


        #endregion

        #region Identity

        /// <summary>
        /// Adds nothing beyond base(); fields keep their initializer values.
        /// </summary>
        public doubletakepltrsettings() : base()
        {

        }


        #endregion

   }
}
