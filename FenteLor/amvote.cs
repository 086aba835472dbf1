using System;
using Meldanix.Data;

namespace FenteLor
    {
        /// <summary>
        /// Maps one member's vote on a motion: the motion, the member, the chosen option, a vote
        /// type and flags. amvotenum is the record number and is generated when it is still 0.
        /// </summary>
        [System.Serializable]
        public  sealed class amvote : DataObject
        {

            #region Columns
            public static class Columns
            {
                public static readonly IntegerColumn AMVOTENUM = DatabaseColumn.Create<IntegerColumn>("amvotenum", _tableDef);
                public static readonly IntegerColumn MOTIONNUM = DatabaseColumn.Create<IntegerColumn>("motionnum", _tableDef);
                public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef);
                public static readonly IntegerColumn AMVOTECHOICE = DatabaseColumn.Create<IntegerColumn>("amvotechoice", _tableDef);
                public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
                public static readonly IntegerColumn AMVOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("amvotetypenum", _tableDef);
                public static readonly AllColumns All = DatabaseColumn.Create((System.Collections.Generic.IEnumerable<DatabaseColumn>)new DatabaseColumn[]{AMVOTENUM, MOTIONNUM, AMMEMBERNUM, AMVOTECHOICE, FLAGS, AMVOTETYPENUM});
            }
            #endregion // Columns

            #region Column Name Constants
            public static class ColumnNames
            {
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string AMVOTENUM = "amvotenum";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string MOTIONNUM = "motionnum";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string AMMEMBERNUM = "ammembernum";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string AMVOTECHOICE = "amvotechoice";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FLAGS = "flags";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string AMVOTETYPENUM = "amvotetypenum";
            }
            #endregion // ColumnNames

            #region Column member variable declarations
            /// <summary>
            /// An amvotenum of 0 means no record number yet; SetMaxnumKey relies on this.
            /// </summary>
            private long _amvotenum;
            private long _motionnum;
            private long _ammembernum;
            private long _amvotechoice;
            private long _flags;
            private long _amvotetypenum;
            #endregion // Column member variable declarations

            private static string _tableName;

            protected internal override TableDefinition GetTableDefinition()
            {
                return _tableDef;
            }

            /// <summary>
            /// Gets or sets the value assigned to the amvotenum column.
            /// </summary>
            public long amvotenum
            {
                get { return _amvotenum; }
                set { setFieldIfDifferent(ref _amvotenum, value, ColumnNames.AMVOTENUM); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the motionnum column.
            /// </summary>
            public long motionnum
            {
                get { return _motionnum; }
                set { setFieldIfDifferent(ref _motionnum, value, ColumnNames.MOTIONNUM); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the ammembernum column.
            /// </summary>
            public long ammembernum
            {
                get { return _ammembernum; }
                set { setFieldIfDifferent(ref _ammembernum, value, ColumnNames.AMMEMBERNUM); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the amvotechoice column.
            /// </summary>
            public long amvotechoice
            {
                get { return _amvotechoice; }
                set { setFieldIfDifferent(ref _amvotechoice, value, ColumnNames.AMVOTECHOICE); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the flags column.
            /// </summary>
            public long flags
            {
                get { return _flags; }
                set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the amvotetypenum column.
            /// </summary>
            public long amvotetypenum
            {
                get { return _amvotetypenum; }
                set { setFieldIfDifferent(ref _amvotetypenum, value, ColumnNames.AMVOTETYPENUM); }
            }


            /// <summary>
            /// Returns the name of the database table this class represents.
            /// </summary>
            public static string TableName
            {
                get
                {
                    if (_tableName == null)
                    {
                        // Yields amvote, matching the name passed to TableDefinition in
                        // initTableDef.
                        _tableName = typeof(amvote).Name;
                    }
                    return _tableName;
                }
            }
            #region Column schema initialization
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _amvotenum, Columns.AMVOTENUM);
                    objectMapper.MapColumn(ref _motionnum, Columns.MOTIONNUM);
                    objectMapper.MapColumn(ref _ammembernum, Columns.AMMEMBERNUM);
                    objectMapper.MapColumn(ref _amvotechoice, Columns.AMVOTECHOICE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _amvotetypenum, Columns.AMVOTETYPENUM);
                });
            }
            #endregion
            #region Max Key Generation
            /// <summary>
            /// Draws a new number only when amvotenum is 0. A caller-set number, or one from an
            /// earlier call, is never replaced, so repeated calls draw at most one key.
            /// </summary>
            public override void  SetMaxnumKey(String dataSourceName)
            {
                if (amvotenum == 0)
                {
                  // Uses the AMVoteNum legacy key for this table's record numbers.
                  amvotenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMVoteNum);
                }
            }
            #endregion //Max Key Generation
            #region Non standard key generation
            public override bool UseNonStandardKeyGeneration
            {
                get
                {
                    return false;
                }
            }
            #endregion
            #region Table Schema Init Functions
            internal static TableDefinition initTableDef()
            {
              ColumnDefinition[] columns = new  ColumnDefinition[6];
                // Primary key but not an identity column. It is the only column with a nonzero
                // MaxNumKey, so its values come from SetMaxnumKey.
                columns[0] = new  ColumnDefinition("amvotenum", DataType.Integer);columns[0].Property="_amvotenum";columns[0].IsPrimary=true;columns[0].IsIdentity=false;columns[0].MaxNumKey=720;
                columns[1] = new  ColumnDefinition("motionnum", DataType.Integer);columns[1].Property="_motionnum";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
                columns[2] = new  ColumnDefinition("ammembernum", DataType.Integer);columns[2].Property="_ammembernum";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;
                columns[3] = new  ColumnDefinition("amvotechoice", DataType.Integer);columns[3].Property="_amvotechoice";columns[3].IsPrimary=false;columns[3].IsIdentity=false;columns[3].MaxNumKey=0;
                columns[4] = new  ColumnDefinition("flags", DataType.Integer);columns[4].Property="_flags";columns[4].IsPrimary=false;columns[4].IsIdentity=false;columns[4].MaxNumKey=0;
                columns[5] = new  ColumnDefinition("amvotetypenum", DataType.Integer);columns[5].Property="_amvotetypenum";columns[5].IsPrimary=false;columns[5].IsIdentity=false;columns[5].MaxNumKey=0;

                // There are three indexes: a unique one on amvotenum, and plain ones on motionnum
                // and ammembernum for lookups by motion or by member.
                IndexDefinition[] indexes = new IndexDefinition[3];
                indexes[0] = new IndexDefinition("amvote1", new ColumnDefinition[]{columns[0]}, DbSpace.Cache);
                indexes[0].IsUnique=true;
                // Not unique, so many vote rows may share one motion.
                indexes[1] = new IndexDefinition("amvote2", new ColumnDefinition[]{columns[1]}, DbSpace.Cache);
                // Not unique either, so one member may have rows on many motions.
                indexes[2] = new IndexDefinition("amvote3", new ColumnDefinition[]{columns[2]}, DbSpace.Cache); ;

                // The table and its indexes live in the Cache space, unlike the overlay and
                // key-map tables, which use LongTransaction.
                return new  TableDefinition("amvote", columns, indexes, DbSpace.Cache, typeof(amvote), "dranerel");
            }

            [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            #endregion

            #region Constructor
            /// <summary>
            /// Constructs a new instance of the amvote class.
            /// </summary>
            public amvote()
            {
            }
            #endregion
        }

    }
