/*
 * Maps rows of the doubletakejobs table: six integer columns held as long and one 36-character
 * doubletakejobid held as a string. The definition from initTableDef anchors both the typed
 * handles in Columns and the value GetTableDefinition returns. Properties write through
 * setFieldIfDifferent, keyed by ColumnNames. InitializeColumns registers a callback that binds
 * each private field by reference to its handle. No column is primary, identity or indexed, and
 * SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;
using FenteLor;
using static FenteLor.Common.Default;

namespace FenteLor
{
    [System.Serializable]
    public sealed class doubletakejobs : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Creates each handle against _tableDef. Touching that field runs the outer class's static
        /// initializer first, so the handles never see a missing definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
            public static readonly IntegerColumn SOURCEPPNUM = DatabaseColumn.Create<IntegerColumn>("sourceppnum", _tableDef);
            public static readonly IntegerColumn DESTINATIONPPNUM = DatabaseColumn.Create<IntegerColumn>("destinationppnum", _tableDef);
            public static readonly CharColumn DOUBLETAKEJOBID = DatabaseColumn.Create<CharColumn>("doubletakejobid", _tableDef);
            public static readonly IntegerColumn DTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("dtservernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);


            /// <summary>
            /// Keeps the seven handles in the same order used by the fields, the map callback and
            /// initTableDef. A new column has to be added to each list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    DISKGROUPNUM,
                    LOGICALPLATTERNUM,
                    SOURCEPPNUM,
                    DESTINATIONPPNUM,
                    DOUBLETAKEJOBID,
                    DTSERVERNUM,
                    FLAGS
                });
        }

        /// <summary>
        /// Holds the names the setters pass to setFieldIfDifferent; each must equal the name of its
        /// column in initTableDef.
        /// </summary>
        public static class ColumnNames
        {            
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string SOURCEPPNUM = "sourceppnum";
            public const string DESTINATIONPPNUM = "destinationppnum";
            public const string DOUBLETAKEJOBID = "doubletakejobid";
            public const string DTSERVERNUM = "dtservernum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Returns the one static definition, which every instance shares.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

        #region column fields

        /// <summary>
        /// Numeric fields default to 0 until set or mapped.
        /// </summary>
        private long _diskgroupnum = 0;
        private long _logicalplatternum = 0;
        private long _sourceppnum = 0;
        private long _destinationppnum = 0;
        /// <summary>
        /// Starts at ONBASE_DEFAULT_STRING rather than an unset string; the column allows 36
        /// characters.
        /// </summary>
        private string _doubletakejobid = ONBASE_DEFAULT_STRING;
        private long _dtservernum = 0;
        private long _flags = 0;


        #endregion

        #region Properties

        /// <summary>
        /// Passes the backing field by reference with its column name. For example, sourceppnum = 7
        /// hands ref _sourceppnum, 7 and "sourceppnum" to the base class.
        /// </summary>
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }

        public long logicalplatternum
        {
            get { return _logicalplatternum; }
            set { setFieldIfDifferent(ref _logicalplatternum, value, ColumnNames.LOGICALPLATTERNUM); }
        }

        public long sourceppnum
        {
            get { return _sourceppnum; }
            set { setFieldIfDifferent(ref _sourceppnum, value, ColumnNames.SOURCEPPNUM); }
        }

        public long destinationppnum
        {
            get { return _destinationppnum; }
            set { setFieldIfDifferent(ref _destinationppnum, value, ColumnNames.DESTINATIONPPNUM); }
        }

        public string doubletakejobid
        {
            get { return _doubletakejobid; }
            set { setFieldIfDifferent(ref _doubletakejobid, value, ColumnNames.DOUBLETAKEJOBID); }
        }

        public long dtservernum
        {
            get { return _dtservernum; }
            set { setFieldIfDifferent(ref _dtservernum, value, ColumnNames.DTSERVERNUM); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        #endregion

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // Fills the cache lazily and unlocked. Every caller computes the same
                // "doubletakejobs" from typeof(doubletakejobs).Name, so a race only repeats an
                // identical store.
                if (_tableName == null)
                {
                    _tableName = typeof(doubletakejobs).Name;
                }

                return _tableName;
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a deferred callback that captures this instance. Each field goes in by
            // reference so the mapper can read or write it directly, in Columns.All order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _sourceppnum, Columns.SOURCEPPNUM);
                objectMapper.MapColumn(ref _destinationppnum, Columns.DESTINATIONPPNUM);
                objectMapper.MapColumn(ref _doubletakejobid, Columns.DOUBLETAKEJOBID);
                objectMapper.MapColumn(ref _dtservernum, Columns.DTSERVERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
        }

        /// <summary>
        /// Leaves the body empty, consistent with a definition where no column is primary or
        /// identity and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}


        public override bool UseNonStandardKeyGeneration
        { get { return false; } }



        #region Table Definition

        /// <summary>
        /// Builds the definition once at type initialization and shares it with GetTableDefinition
        /// and Columns.
        /// </summary>
        [NonSerializedAttribute]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Int columns back long fields; doubletakejobid is a Char column of length 36.
            // Property names the private field each column pairs with.
            ColumnDefinition[] tableColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("diskgroupnum", DataType.Int) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("logicalplatternum", DataType.Int) { Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("sourceppnum", DataType.Int) { Property = "_sourceppnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("destinationppnum", DataType.Int) { Property = "_destinationppnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("doubletakejobid", DataType.Char, 36) { Property = "_doubletakejobid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("dtservernum", DataType.Int) { Property = "_dtservernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Creates the definition with no indexes, DbSpace.Rows and this type; "dranerel" is
            // passed through as it stands.
            return new TableDefinition("doubletakejobs", tableColumns, new IndexDefinition[0], Meldanix.Data.DbSpace.Rows, typeof(doubletakejobs), "dranerel");
        }


        #endregion

        #region Identity

        /// <summary>
        /// Adds nothing beyond base(); fields keep their initializer values.
        /// </summary>
        public doubletakejobs() : base()
        {

        }


        #endregion

   }
}
