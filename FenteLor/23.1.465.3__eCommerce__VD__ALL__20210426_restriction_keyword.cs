/*
 * Maps the ecrestrictionxkeyword table: ecrestrictionnum, keytypenum and ecoperator held as long,
 * plus two 50-character strings, ecvalsleft and ecvalsright. The two string fields start from the
 * shared default string in Common.Default, while the long fields start at zero. A single static
 * TableDefinition is shared by the column handles, GetTableDefinition and the mapping in
 * InitializeColumns. It marks no column primary and declares one index over ecrestrictionnum and
 * keytypenum. SetMaxnumKey generates nothing.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
    /// @cond doNotDocumentBelow
    [Serializable]
    public sealed class ecrestrictionxkeyword : DataObject
    {
        #region Columns Class

        /// <summary>
        /// Five column handles, each created against _tableDef. Reading one first runs the outer
        /// static initializer. All keeps the same order as columnArray and the map action.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecrestrictionnum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECRESTRICTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecrestrictionnum", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the keytypenum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecoperator column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECOPERATOR = DatabaseColumn.Create<IntegerColumn>("ecoperator", _tableDef);

            /// <summary>
            /// A <see cref="CharColumn" /> that represents the ecvalsleft column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly CharColumn ECVALSLEFT = DatabaseColumn.Create<CharColumn>("ecvalsleft", _tableDef);

            /// <summary>
            /// A <see cref="CharColumn" /> that represents the ecvalsright column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly CharColumn ECVALSRIGHT = DatabaseColumn.Create<CharColumn>("ecvalsright", _tableDef);

            /// <summary>
            /// A <see cref="AllColumns" /> that represents all the columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECRESTRICTIONNUM, KEYTYPENUM, ECOPERATOR, ECVALSLEFT, ECVALSRIGHT });
        }

        #endregion //Columns Class

        #region ColumnNames Class

        /// <summary>
        /// Plain string names that repeat the text used in Columns and initTableDef; nothing here
        /// checks that they agree.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECRESTRICTIONNUM = "ecrestrictionnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string ECOPERATOR = "ecoperator";
            public const string ECVALSLEFT = "ecvalsleft";
            public const string ECVALSRIGHT = "ecvalsright";
        }

        #endregion //ColumnNames Class

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Fields

        /// <summary>
        /// Built once for the type and shared by every instance; it is not part of an instance's
        /// serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Only the three long fields are declared here; the two string fields sit under Default
        /// Values with their starting values.
        /// </summary>
        private long _ecrestrictionnum;
        private long _keytypenum;
        private long _ecoperator;

        #endregion //Fields

        #region Properties

        public long ecrestrictionnum
        {
            get
            {
                return _ecrestrictionnum;
            }
            set
            {
                setFieldIfDifferent(ref _ecrestrictionnum, value, "ecrestrictionnum");
            }
        }

        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        public long ecoperator
        {
            get
            {
                return _ecoperator;
            }
            set
            {
                setFieldIfDifferent(ref _ecoperator, value, "ecoperator");
            }
        }

        /// <summary>
        /// The left and right value properties wrap Char columns of length 50 and write through
        /// setFieldIfDifferent like the long properties.
        /// </summary>
        public string ecvalsleft
        {
            get
            {
                return _ecvalsleft;
            }
            set
            {
                setFieldIfDifferent(ref _ecvalsleft, value, "ecvalsleft");
            }
        }

        public string ecvalsright
        {
            get
            {
                return _ecvalsright;
            }
            set
            {
                setFieldIfDifferent(ref _ecvalsright, value, "ecvalsright");
            }
        }
        #endregion //Properties

        #region Static Properties

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // The table is named after the class, so renaming the class changes the table
                    // name. _tableName has no initializer, so this getter also works while
                    // _tableDef is being built.
                    _tableName = typeof(ecrestrictionxkeyword).Name;
                }

                return _tableName;
            }
        }
        #endregion //Static Properties

        #region Default Values
        /// <summary>
        /// Both value strings start from the shared default in Common.Default and keep it until a
        /// value is set or mapped in.
        /// </summary>
        private string _ecvalsleft = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecvalsright = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion //Default Values

        /// <summary>
        /// Binds each field by ref to its handle in the order of Columns.All. Adding a column needs
        /// a matching entry here, in Columns, in ColumnNames and in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecrestrictionnum, Columns.ECRESTRICTIONNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _ecoperator, Columns.ECOPERATOR);
                objectMapper.MapColumn(ref _ecvalsleft, Columns.ECVALSLEFT);
                objectMapper.MapColumn(ref _ecvalsright, Columns.ECVALSRIGHT);
            });
        }

        /// <summary>
        /// Left empty, so no column gets a generated value. ecrestrictionnum is not filled from
        /// KeyGenerator here, unlike in ecrestriction.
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

        /// <summary>
        /// Every column has IsPrimary false and MaxNumKey 0. The two Char columns take length 50,
        /// and Property names each backing field as text.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnArray = new ColumnDefinition[]
            {
                new ColumnDefinition("ecrestrictionnum", DataType.Integer) { Property = "_ecrestrictionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecoperator", DataType.Integer) { Property = "_ecoperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecvalsleft", DataType.Char,  50) { Property = "_ecvalsleft", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecvalsright", DataType.Char,  50) { Property = "_ecvalsright", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // A composite index over columnArray[0] and [1], ecrestrictionnum then keytypenum,
            // selected by position. IsUnique is not set, so uniqueness is left to the
            // IndexDefinition default.
            IndexDefinition[] indexArray = new IndexDefinition[]
            {
                new IndexDefinition("ecrestrictionxkeyword1", new ColumnDefinition[] { columnArray[0], columnArray[1] }, DbSpace.TableNames)
            };

            // The table and index are placed in DbSpace.TableNames.
            return new TableDefinition(TableName, columnArray, indexArray, DbSpace.TableNames, typeof(ecrestrictionxkeyword), "dranerel");
        }
    }

    /// @endcond
}
