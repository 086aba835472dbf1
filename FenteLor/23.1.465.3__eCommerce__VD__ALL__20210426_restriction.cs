/*
 * Maps a row of the ecrestriction table: an integer key ecrestrictionnum, a 50-character ecname
 * and an integer ecrestrictiontype. Unlike the other tables here, ecrestrictionnum is declared
 * primary and has a unique index. SetMaxnumKey fills it from KeyGenerator while it is still zero.
 * The ecrestrictionxitemtype and ecrestrictionxkeyword tables each carry a column of the same
 * name.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
    /// @cond doNotDocumentBelow
    [Serializable]
    public sealed class ecrestriction : DataObject
    {
        #region Columns Class

        /// <summary>
        /// Column handles built against _tableDef; reading one first runs the outer static
        /// initializer. All keeps the same order as columnArray and the map action.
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
            /// A <see cref="CharColumn" /> that represents the ecname column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>("ecname", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecrestrictiontype column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECRESTRICTIONTYPE = DatabaseColumn.Create<IntegerColumn>("ecrestrictiontype", _tableDef);

            /// <summary>
            /// A <see cref="AllColumns" /> that represents all the columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECRESTRICTIONNUM, ECNAME, ECRESTRICTIONTYPE });
        }

        #endregion //Columns Class

        #region ColumnNames Class

        public static class ColumnNames
        {
            public const string ECRESTRICTIONNUM = "ecrestrictionnum";
            public const string ECNAME = "ecname";
            public const string ECRESTRICTIONTYPE = "ecrestrictiontype";
        }

        #endregion //ColumnNames Class

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Fields

        /// <summary>
        /// One definition per type, shared by all instances and outside their serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _ecrestrictionnum;
        private long _ecrestrictiontype;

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

        /// <summary>
        /// The string property over the Char column. Its field is declared further down, with the
        /// default values.
        /// </summary>
        public string ecname
        {
            get
            {
                return _ecname;
            }
            set
            {
                setFieldIfDifferent(ref _ecname, value, "ecname");
            }
        }

        public long ecrestrictiontype
        {
            get
            {
                return _ecrestrictiontype;
            }
            set
            {
                setFieldIfDifferent(ref _ecrestrictiontype, value, "ecrestrictiontype");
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
                    _tableName = typeof(ecrestriction).Name;
                }

                return _tableName;
            }
        }
        #endregion //Static Properties

        #region Default Values
        /// <summary>
        /// ecname starts from the shared default string in Common.Default, and a new object carries
        /// that value until one is set or mapped in.
        /// </summary>
        private string _ecname = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion //Default Values

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecrestrictionnum, Columns.ECRESTRICTIONNUM);
                objectMapper.MapColumn(ref _ecname, Columns.ECNAME);
                objectMapper.MapColumn(ref _ecrestrictiontype, Columns.ECRESTRICTIONTYPE);
            });
        }

        /// <summary>
        /// Assigns a key only while ecrestrictionnum is zero, so zero means "not yet assigned". For
        /// example, a new object still holding the default 0 gets a generated key, while one
        /// already holding 12 keeps 12.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.ecrestrictionnum == 0)
            {
                // Writes through the property, so the generated key passes through
                // setFieldIfDifferent like any other change. The value comes from KeyGenerator for
                // LegacyKeys.ECRestrictionNum on the given data source.
                this.ecrestrictionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECRestrictionNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// ecrestrictionnum is the only column marked IsPrimary and the only one with a nonzero
        /// MaxNumKey. ecname is declared as Char with length 50.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnArray = new ColumnDefinition[]
            {
                new ColumnDefinition("ecrestrictionnum", DataType.Integer) { Property = "_ecrestrictionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 646 },
                new ColumnDefinition("ecname", DataType.Char,  50) { Property = "_ecname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecrestrictiontype", DataType.Integer) { Property = "_ecrestrictiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // A unique index on columnArray[0], the primary column, placed in DbSpace.TableNames
            // like the table itself; reordering columnArray would move it to another column.
            IndexDefinition[] indexArray = new IndexDefinition[]
            {
                new IndexDefinition("ecrestriction1", new ColumnDefinition[] { columnArray[0] }, DbSpace.TableNames) { IsUnique = true }
            };

            // The table is named after the class through TableName.
            return new TableDefinition(TableName, columnArray, indexArray, DbSpace.TableNames, typeof(ecrestriction), "dranerel");
        }
    }

    /// @endcond
}
