using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps amnumbertypeitem, one level of a numbering type with its format, prefix and trailing
    /// text. It is keyed by amnumtypeitemnum and linked to its type by amnumbertypenum.
    /// </summary>
    [Serializable()]
    public sealed class amnumbertypeitem : Meldanix.Data.DataObject
    {
        private long _amnumtypeitemnum;
        private long _amnumbertypenum;
        private long _numberlevel;
        private long _numberformat;
        /// <summary>
        /// Both strings start at the library default rather than null, so a new item can be saved
        /// without setting them.
        /// </summary>
        private string _amprefix = Common.Default.ONBASE_DEFAULT_STRING;
        private string _amtrailing = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return amnumbertypeitem._tableDef;
        }

        ///
/// The property (field) name data member for the amnumtypeitemnum column
/// 
public long amnumtypeitemnum
        {
            get
            {
                return this._amnumtypeitemnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _amnumtypeitemnum, value, "amnumtypeitemnum");
            }
        }

        ///
/// The property (field) name data member for the amnumbertypenum column
/// 
public long amnumbertypenum
        {
            get
            {
                return this._amnumbertypenum;
            }
            set
            {
                // amnumbertypenum points at amnumbertype, but nothing here checks that the type
                // exists.
                base.setFieldIfDifferent(ref _amnumbertypenum, value, "amnumbertypenum");
            }
        }

        ///
/// The property (field) name data member for the numberlevel column
/// 
public long numberlevel
        {
            get
            {
                return this._numberlevel;
            }
            set
            {
                // numberlevel is not part of any index and is not checked for uniqueness, so two
                // items of one type may share a level.
                base.setFieldIfDifferent(ref _numberlevel, value, "numberlevel");
            }
        }

        ///
/// The property (field) name data member for the numberformat column
/// 
public long numberformat
        {
            get
            {
                return this._numberformat;
            }
            set
            {
                base.setFieldIfDifferent(ref _numberformat, value, "numberformat");
            }
        }

        ///
/// The property (field) name data member for the amprefix column
/// 
public string amprefix
        {
            get
            {
                return this._amprefix;
            }
            set
            {
                // amprefix is stored as Char 15 and amtrailing as Char 5, so values longer than
                // that do not fit.
                base.setFieldIfDifferent(ref _amprefix, value, "amprefix");
            }
        }

        ///
/// The property (field) name data member for the amtrailing column
/// 
public string amtrailing
        {
            get
            {
                return this._amtrailing;
            }
            set
            {
                base.setFieldIfDifferent(ref _amtrailing, value, "amtrailing");
            }
        }

        ///
/// The property (field) name data member for the flags column
/// 
public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        ///
/// The name of the table in the database
/// 
public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // This is taken from the class name, which equals the table name given in
                    // initTableDef.
                    _tableName = typeof(amnumbertypeitem).Name;
                }
                return _tableName;
            }
        }

        #region Table, Index and Column Information

        ///
/// Class which defines the known columns of the amnumbertypeitem table
/// 
public static class Columns
        {
            /// <summary>
            /// The definition for the amnumtypeitemnum column
            /// </summary>
            public static readonly IntegerColumn AMNUMTYPEITEMNUM = DatabaseColumn.Create<IntegerColumn>("amnumtypeitemnum", amnumbertypeitem._tableDef);
            /// <summary>
            /// The definition for the amnumbertypenum column
            /// </summary>
            public static readonly IntegerColumn AMNUMBERTYPENUM = DatabaseColumn.Create<IntegerColumn>("amnumbertypenum", amnumbertypeitem._tableDef);
            /// <summary>
            /// The definition for the numberlevel column
            /// </summary>
            public static readonly IntegerColumn NUMBERLEVEL = DatabaseColumn.Create<IntegerColumn>("numberlevel", amnumbertypeitem._tableDef);
            /// <summary>
            /// The definition for the numberformat column
            /// </summary>
            public static readonly IntegerColumn NUMBERFORMAT = DatabaseColumn.Create<IntegerColumn>("numberformat", amnumbertypeitem._tableDef);
            /// <summary>
            /// The definition for the amprefix column
            /// </summary>
            public static readonly CharColumn AMPREFIX = DatabaseColumn.Create<CharColumn>("amprefix", amnumbertypeitem._tableDef);
            /// <summary>
            /// The definition for the amtrailing column
            /// </summary>
            public static readonly CharColumn AMTRAILING = DatabaseColumn.Create<CharColumn>("amtrailing", amnumbertypeitem._tableDef);
            /// <summary>
            /// The definition for the flags column
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amnumbertypeitem._tableDef);
            /// <summary>
            /// Container for all columns so they can be retrieved from the database at once
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMNUMTYPEITEMNUM, 
                AMNUMBERTYPENUM, 
                NUMBERLEVEL, 
                NUMBERFORMAT, 
                AMPREFIX, 
                AMTRAILING, 
                FLAGS);
        }

        /// <summary>
        /// Contains the string names of all the known columns
        /// </summary>
        public static class ColumnNames
        {
            public const string AMNUMTYPEITEMNUM = "amnumtypeitemnum";
            public const string AMNUMBERTYPENUM = "amnumbertypenum";
            public const string NUMBERLEVEL = "numberlevel";
            public const string NUMBERFORMAT = "numberformat";
            public const string AMPREFIX = "amprefix";
            public const string AMTRAILING = "amtrailing";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                // The seven map calls follow the column order, with the two CharColumns bound to
                // the string fields.
                objectMapper.MapColumn(ref this._amnumtypeitemnum, amnumbertypeitem.Columns.AMNUMTYPEITEMNUM);
                objectMapper.MapColumn(ref this._amnumbertypenum, amnumbertypeitem.Columns.AMNUMBERTYPENUM);
                objectMapper.MapColumn(ref this._numberlevel, amnumbertypeitem.Columns.NUMBERLEVEL);
                objectMapper.MapColumn(ref this._numberformat, amnumbertypeitem.Columns.NUMBERFORMAT);
                objectMapper.MapColumn(ref this._amprefix, amnumbertypeitem.Columns.AMPREFIX);
                objectMapper.MapColumn(ref this._amtrailing, amnumbertypeitem.Columns.AMTRAILING);
                objectMapper.MapColumn(ref this._flags, amnumbertypeitem.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A value of 0 means the key is unassigned. A key that is already nonzero is left as
            // it is.
            if ((this.amnumtypeitemnum == 0))
            {
                // This draws from the legacy counter for AMNumTypeItemNum, which is separate from
                // the counter used for amnumbertype.
                this.amnumtypeitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMNumTypeItemNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        ///
/// Required method to define the table
/// 
internal static TableDefinition initTableDef()
        {

            // BEGIN: assign column definitions

                Meldanix.Data.ColumnDefinition[] columns = new ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("amnumtypeitemnum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("amnumbertypenum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("numberlevel", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("numberformat", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("amprefix", Meldanix.Data.DataType.Char,15), 
				new Meldanix.Data.ColumnDefinition("amtrailing", Meldanix.Data.DataType.Char,5), 
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer), 
				};

				// Properties: 7
				columns[0].Property = "_amnumtypeitemnum";
				// The primary key is columns[0]. Its MaxNumKey is the only nonzero one in this
				// table.
				columns[0].IsPrimary = true;
				columns[0].IsIdentity = false;
				columns[0].MaxNumKey = 939;
				columns[1].Property = "_amnumbertypenum";
				columns[1].IsPrimary = false;
				columns[1].IsIdentity = false;
				columns[1].MaxNumKey = 0;
				columns[2].Property = "_numberlevel";
				columns[2].IsPrimary = false;
				columns[2].IsIdentity = false;
				columns[2].MaxNumKey = 0;
				columns[3].Property = "_numberformat";
				columns[3].IsPrimary = false;
				columns[3].IsIdentity = false;
				columns[3].MaxNumKey = 0;
				columns[4].Property = "_amprefix";
				columns[4].IsPrimary = false;
				columns[4].IsIdentity = false;
				columns[4].MaxNumKey = 0;
				columns[5].Property = "_amtrailing";
				columns[5].IsPrimary = false;
				columns[5].IsIdentity = false;
				columns[5].MaxNumKey = 0;
				columns[6].Property = "_flags";
				columns[6].IsPrimary = false;
				columns[6].IsIdentity = false;
				columns[6].MaxNumKey = 0;
            // END: assign column definitions

            // BEGIN: initialize table definition

            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] {
           				new Meldanix.Data.IndexDefinition("amnumbertypeitem1", new Meldanix.Data.ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Index1) { IsUnique = true }, 
				new Meldanix.Data.IndexDefinition("amnumbertypeitem2", new Meldanix.Data.ColumnDefinition[] {columns[1]}, Meldanix.Data.DbSpace.Index1), 
				};

            // The table and both of its indexes are stored in DbSpace.Index1.
            // END: initialize table definition
            return new Meldanix.Data.TableDefinition("amnumbertypeitem", columns, indexes, DbSpace.Index1, typeof(amnumbertypeitem), "dranerel");
        }
        #endregion


        // Need an empty constructor for fixed table generics
        public amnumbertypeitem()
        {
            
        }
    }
}
