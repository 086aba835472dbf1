using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of ammtgtypxpktmpl, linking a meeting type to a packet template with flags. The
    /// table has no primary key.
    /// </summary>
    [Serializable()]
    public sealed class ammtgtypxpktmpl : Meldanix.Data.DataObject
    {
        private long _ammeetingtypenum;
        private long _amtemplatenum;
        private long _flags;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return ammtgtypxpktmpl._tableDef;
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
                // The column name string must stay equal to ColumnNames.AMMEETINGTYPENUM.
                base.setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
            }
        }

        ///
/// The property (field) name data member for the amtemplatenum column
/// 
public long amtemplatenum
        {
            get
            {
                return this._amtemplatenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _amtemplatenum, value, "amtemplatenum");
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
                    _tableName = typeof(ammtgtypxpktmpl).Name;
                }
                return _tableName;
            }
        }

        #region Table, Index and Column Information

        ///
/// Class which defines the known columns of the ammtgtypxpktmpl table
/// 
public static class Columns
        {
            /// <summary>
            /// The definition for the ammeetingtypenum column
            /// </summary>
            public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", ammtgtypxpktmpl._tableDef);
            /// <summary>
            /// The definition for the amtemplatenum column
            /// </summary>
            public static readonly IntegerColumn AMTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("amtemplatenum", ammtgtypxpktmpl._tableDef);
            /// <summary>
            /// The definition for the flags column
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ammtgtypxpktmpl._tableDef);
            /// <summary>
            /// Container for all columns so they can be retrieved from the database at once
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGTYPENUM, 
                AMTEMPLATENUM, 
                FLAGS);
        }

        /// <summary>
        /// Contains the string names of all the known columns
        /// </summary>
        public static class ColumnNames
        {
            public const string AMMEETINGTYPENUM = "ammeetingtypenum";
            public const string AMTEMPLATENUM = "amtemplatenum";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                // The ref fields are long to match the IntegerColumn definitions. A mismatched
                // type here would break the mapping.
                objectMapper.MapColumn(ref this._ammeetingtypenum, ammtgtypxpktmpl.Columns.AMMEETINGTYPENUM);
                objectMapper.MapColumn(ref this._amtemplatenum, ammtgtypxpktmpl.Columns.AMTEMPLATENUM);
                objectMapper.MapColumn(ref this._flags, ammtgtypxpktmpl.Columns.FLAGS);
            });
        }

        /// <summary>
        /// This is empty because no column is primary and all MaxNumKey values are 0.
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
				new Meldanix.Data.ColumnDefinition("amtemplatenum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer), 
				};

				// Properties: 3
				columns[0].Property = "_ammeetingtypenum";
				// None of the three columns is a key, so callers set ammeetingtypenum and
				// amtemplatenum themselves.
				columns[0].IsPrimary = false;
				columns[0].IsIdentity = false;
				columns[0].MaxNumKey = 0;
				columns[1].Property = "_amtemplatenum";
				columns[1].IsPrimary = false;
				columns[1].IsIdentity = false;
				columns[1].MaxNumKey = 0;
				columns[2].Property = "_flags";
				columns[2].IsPrimary = false;
				columns[2].IsIdentity = false;
				columns[2].MaxNumKey = 0;
            // END: assign column definitions

            // BEGIN: initialize table definition

            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] {
           				new Meldanix.Data.IndexDefinition("ammtgtypxpktmpl1", new Meldanix.Data.ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Primary), 
				};

            // Unlike ammtgtypextexttype, this table and its index are placed in DbSpace.Primary
            // rather than Index1.
            // END: initialize table definition
            return new Meldanix.Data.TableDefinition("ammtgtypxpktmpl", columns, indexes, DbSpace.Primary, typeof(ammtgtypxpktmpl), "dranerel");
        }
        #endregion


        // Need an empty constructor for fixed table generics
        public ammtgtypxpktmpl()
        {
            
        }
    }
}
