using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of ammtgtypextexttype, linking a meeting type to a text type with flags and a
    /// sequence number. The table has no primary key, so rows are told apart only by their values.
    /// </summary>
    [Serializable()]
    public sealed class ammtgtypextexttype : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Each field is read and written through the map action in InitializeColumns and named by
        /// string in initTableDef, so a rename must change all three places together.
        /// </summary>
        private long _ammeetingtypenum;
        private long _texttypenum;
        private long _flags;
        private long _seqnum;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance shares this one static definition, so changing it affects all rows of
            // the type.
            return ammtgtypextexttype._tableDef;
        }

        ///
/// The property (field) name data member for the ammeetingtypenum column
/// 
public long ammeetingtypenum
        {
            get
            {
                return this._ammeetingtypenum;
            }
            set
            {
                // The string passed here must equal the matching ColumnNames entry, or the change
                // is recorded against the wrong column.
                base.setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
            }
        }

        ///
/// The property (field) name data member for the texttypenum column
/// 
public long texttypenum
        {
            get
            {
                return this._texttypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _texttypenum, value, "texttypenum");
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
/// The property (field) name data member for the seqnum column
/// 
public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _seqnum, value, "seqnum");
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
                    // The class name and the name passed to TableDefinition are the same text, so
                    // renaming the class changes this value but not the stored table name.
                    _tableName = typeof(ammtgtypextexttype).Name;
                }
                return _tableName;
            }
        }

        #region Table, Index and Column Information

        ///
/// Class which defines the known columns of the ammtgtypextexttype table
/// 
public static class Columns
        {
            /// <summary>
            /// The definition for the ammeetingtypenum column
            /// </summary>
            public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", ammtgtypextexttype._tableDef);
            /// <summary>
            /// The definition for the texttypenum column
            /// </summary>
            public static readonly IntegerColumn TEXTTYPENUM = DatabaseColumn.Create<IntegerColumn>("texttypenum", ammtgtypextexttype._tableDef);
            /// <summary>
            /// The definition for the flags column
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ammtgtypextexttype._tableDef);
            /// <summary>
            /// The definition for the seqnum column
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", ammtgtypextexttype._tableDef);
            /// <summary>
            /// Container for all columns so they can be retrieved from the database at once
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGTYPENUM, 
                TEXTTYPENUM, 
                FLAGS, 
                SEQNUM);
        }

        /// <summary>
        /// Contains the string names of all the known columns
        /// </summary>
        public static class ColumnNames
        {
            public const string AMMEETINGTYPENUM = "ammeetingtypenum";
            public const string TEXTTYPENUM = "texttypenum";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                // These map calls run in column order. Each ref field must match the column type,
                // which is long for the IntegerColumn entries.
                objectMapper.MapColumn(ref this._ammeetingtypenum, ammtgtypextexttype.Columns.AMMEETINGTYPENUM);
                objectMapper.MapColumn(ref this._texttypenum, ammtgtypextexttype.Columns.TEXTTYPENUM);
                objectMapper.MapColumn(ref this._flags, ammtgtypextexttype.Columns.FLAGS);
                objectMapper.MapColumn(ref this._seqnum, ammtgtypextexttype.Columns.SEQNUM);
            });
        }

        /// <summary>
        /// This is left empty because no column here is primary or carries a MaxNumKey, so there is
        /// no key to generate.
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

        ///
/// Required method to define the table
/// 
internal static TableDefinition initTableDef()
        {

            // BEGIN: assign column definitions

                Meldanix.Data.ColumnDefinition[] columns = new ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("ammeetingtypenum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("texttypenum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer), 
				};

				// Properties: 4
				columns[0].Property = "_ammeetingtypenum";
				// No column is primary and none is an identity, so inserts must supply every value
				// themselves.
				columns[0].IsPrimary = false;
				columns[0].IsIdentity = false;
				columns[0].MaxNumKey = 0;
				columns[1].Property = "_texttypenum";
				columns[1].IsPrimary = false;
				columns[1].IsIdentity = false;
				columns[1].MaxNumKey = 0;
				columns[2].Property = "_flags";
				columns[2].IsPrimary = false;
				columns[2].IsIdentity = false;
				columns[2].MaxNumKey = 0;
				columns[3].Property = "_seqnum";
				columns[3].IsPrimary = false;
				columns[3].IsIdentity = false;
				columns[3].MaxNumKey = 0;
            // END: assign column definitions

            // BEGIN: initialize table definition

            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] {
           				new Meldanix.Data.IndexDefinition("ammtgtypextexttype1", new Meldanix.Data.ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Index1), 
				};

            // The index and the table are both stored in DbSpace.Index1. The columns array order
            // fixes the positions used by columns[n] above, so reordering it would move the index
            // onto another column.
            // END: initialize table definition
            return new Meldanix.Data.TableDefinition("ammtgtypextexttype", columns, indexes, DbSpace.Index1, typeof(ammtgtypextexttype), "dranerel");
        }
        #endregion


        // Need an empty constructor for fixed table generics
        public ammtgtypextexttype()
        {
            
        }
    }
}
