using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of ammtgxmpmedia, tying a meeting to a media item, an event point, an order
    /// position and two instance values. The table has no primary key.
    /// </summary>
    [Serializable()]
    public sealed class ammtgxmpmedia : Meldanix.Data.DataObject
    {
        /// <summary>
        /// These six fields appear in the same order in the map action, the Columns class and the
        /// columns array, and each place must be kept in step when one is added or removed.
        /// </summary>
        private long _ammeetingnum;
        private long _mpmedianum;
        private long _mpeventpointnum;
        private long _itemorder;
        private long _liveinstance;
        private long _vodinstance;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return ammtgxmpmedia._tableDef;
        }

        ///
/// The property (field) name data member for the ammeetingnum column
/// 
public long ammeetingnum
        {
            get
            {
                return this._ammeetingnum;
            }
            set
            {
                // The name string has to equal ColumnNames.AMMEETINGNUM for the change to land on
                // the right column.
                base.setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum");
            }
        }

        ///
/// The property (field) name data member for the mpmedianum column
/// 
public long mpmedianum
        {
            get
            {
                return this._mpmedianum;
            }
            set
            {
                base.setFieldIfDifferent(ref _mpmedianum, value, "mpmedianum");
            }
        }

        ///
/// The property (field) name data member for the mpeventpointnum column
/// 
public long mpeventpointnum
        {
            get
            {
                return this._mpeventpointnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _mpeventpointnum, value, "mpeventpointnum");
            }
        }

        ///
/// The property (field) name data member for the itemorder column
/// 
public long itemorder
        {
            get
            {
                return this._itemorder;
            }
            set
            {
                // itemorder is a plain long with no range check, so any ordering rule among a
                // meeting's media has to be enforced by callers.
                base.setFieldIfDifferent(ref _itemorder, value, "itemorder");
            }
        }

        ///
/// The property (field) name data member for the liveinstance column
/// 
public long liveinstance
        {
            get
            {
                return this._liveinstance;
            }
            set
            {
                base.setFieldIfDifferent(ref _liveinstance, value, "liveinstance");
            }
        }

        ///
/// The property (field) name data member for the vodinstance column
/// 
public long vodinstance
        {
            get
            {
                return this._vodinstance;
            }
            set
            {
                base.setFieldIfDifferent(ref _vodinstance, value, "vodinstance");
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
                    // This is taken from the class name, which equals the table name passed to
                    // TableDefinition.
                    _tableName = typeof(ammtgxmpmedia).Name;
                }
                return _tableName;
            }
        }

        #region Table, Index and Column Information

        ///
/// Class which defines the known columns of the ammtgxmpmedia table
/// 
public static class Columns
        {
            /// <summary>
            /// The definition for the ammeetingnum column
            /// </summary>
            public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", ammtgxmpmedia._tableDef);
            /// <summary>
            /// The definition for the mpmedianum column
            /// </summary>
            public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", ammtgxmpmedia._tableDef);
            /// <summary>
            /// The definition for the mpeventpointnum column
            /// </summary>
            public static readonly IntegerColumn MPEVENTPOINTNUM = DatabaseColumn.Create<IntegerColumn>("mpeventpointnum", ammtgxmpmedia._tableDef);
            /// <summary>
            /// The definition for the itemorder column
            /// </summary>
            public static readonly IntegerColumn ITEMORDER = DatabaseColumn.Create<IntegerColumn>("itemorder", ammtgxmpmedia._tableDef);
            /// <summary>
            /// The definition for the liveinstance column
            /// </summary>
            public static readonly IntegerColumn LIVEINSTANCE = DatabaseColumn.Create<IntegerColumn>("liveinstance", ammtgxmpmedia._tableDef);
            /// <summary>
            /// The definition for the vodinstance column
            /// </summary>
            public static readonly IntegerColumn VODINSTANCE = DatabaseColumn.Create<IntegerColumn>("vodinstance", ammtgxmpmedia._tableDef);
            /// <summary>
            /// Container for all columns so they can be retrieved from the database at once
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGNUM, 
                MPMEDIANUM, 
                MPEVENTPOINTNUM, 
                ITEMORDER, 
                LIVEINSTANCE, 
                VODINSTANCE);
        }

        /// <summary>
        /// Contains the string names of all the known columns
        /// </summary>
        public static class ColumnNames
        {
            public const string AMMEETINGNUM = "ammeetingnum";
            public const string MPMEDIANUM = "mpmedianum";
            public const string MPEVENTPOINTNUM = "mpeventpointnum";
            public const string ITEMORDER = "itemorder";
            public const string LIVEINSTANCE = "liveinstance";
            public const string VODINSTANCE = "vodinstance";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                // The mapper binds each field by ref to its column. All six are IntegerColumn and
                // so need long fields.
                objectMapper.MapColumn(ref this._ammeetingnum, ammtgxmpmedia.Columns.AMMEETINGNUM);
                objectMapper.MapColumn(ref this._mpmedianum, ammtgxmpmedia.Columns.MPMEDIANUM);
                objectMapper.MapColumn(ref this._mpeventpointnum, ammtgxmpmedia.Columns.MPEVENTPOINTNUM);
                objectMapper.MapColumn(ref this._itemorder, ammtgxmpmedia.Columns.ITEMORDER);
                objectMapper.MapColumn(ref this._liveinstance, ammtgxmpmedia.Columns.LIVEINSTANCE);
                objectMapper.MapColumn(ref this._vodinstance, ammtgxmpmedia.Columns.VODINSTANCE);
            });
        }

        /// <summary>
        /// This is left empty because no column is primary or carries a MaxNumKey, so nothing is
        /// generated on insert.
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
				new Meldanix.Data.ColumnDefinition("ammeetingnum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("mpmedianum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("mpeventpointnum", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("itemorder", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("liveinstance", Meldanix.Data.DataType.Integer), 
				new Meldanix.Data.ColumnDefinition("vodinstance", Meldanix.Data.DataType.Integer), 
				};

				// Properties: 6
				columns[0].Property = "_ammeetingnum";
				// Every column is a plain value. Identity and key generation are off throughout,
				// so callers supply all six values.
				columns[0].IsPrimary = false;
				columns[0].IsIdentity = false;
				columns[0].MaxNumKey = 0;
				columns[1].Property = "_mpmedianum";
				columns[1].IsPrimary = false;
				columns[1].IsIdentity = false;
				columns[1].MaxNumKey = 0;
				columns[2].Property = "_mpeventpointnum";
				columns[2].IsPrimary = false;
				columns[2].IsIdentity = false;
				columns[2].MaxNumKey = 0;
				columns[3].Property = "_itemorder";
				columns[3].IsPrimary = false;
				columns[3].IsIdentity = false;
				columns[3].MaxNumKey = 0;
				columns[4].Property = "_liveinstance";
				columns[4].IsPrimary = false;
				columns[4].IsIdentity = false;
				columns[4].MaxNumKey = 0;
				columns[5].Property = "_vodinstance";
				columns[5].IsPrimary = false;
				columns[5].IsIdentity = false;
				columns[5].MaxNumKey = 0;
            // END: assign column definitions

            // BEGIN: initialize table definition

            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] {
           				new Meldanix.Data.IndexDefinition("ammtgxmpmedia1", new Meldanix.Data.ColumnDefinition[] {columns[0], columns[1]}, Meldanix.Data.DbSpace.Primary), 
				};

            // The table and its index both sit in DbSpace.Primary.
            // END: initialize table definition
            return new Meldanix.Data.TableDefinition("ammtgxmpmedia", columns, indexes, DbSpace.Primary, typeof(ammtgxmpmedia), "dranerel");
        }
        #endregion


        // Need an empty constructor for fixed table generics
        public ammtgxmpmedia()
        {
            
        }
    }
}
