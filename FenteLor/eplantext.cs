/*
 * Maps the eplantext table onto a serializable DataObject; each row is a text note with a numeric
 * key, long text, a date and an integer type. Every instance shares the static _tableDef built by
 * initTableDef, and the nested Columns class reads it. InitializeColumns binds each private field
 * to its typed column by reference. Setters forward changes through setFieldIfDifferent, and
 * SetMaxnumKey fills in a legacy key only while the note's key is still zero. Unlike the review,
 * role and subtype tables above, both this table and its index go in the USERIDX space.
 */
using Meldanix.Data;

namespace FenteLor
{
    // ReSharper disable once InconsistentNaming
    [System.Serializable]
    public sealed class eplantext : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn EPLANTEXTNUM = DatabaseColumn.Create<IntegerColumn>("eplantextnum", _tableDef);
            /// <summary>
            /// eptext is a VarcharColumn over a Memo column of length 64000, not a fixed-length
            /// Char column.
            /// </summary>
            public static readonly VarcharColumn EPTEXT = DatabaseColumn.Create<VarcharColumn>("eptext", _tableDef);
            public static readonly DateTimeColumn EPTEXTDATE = DatabaseColumn.Create<DateTimeColumn>("eptextdate", _tableDef);
            public static readonly IntegerColumn EPTEXTTYPE = DatabaseColumn.Create<IntegerColumn>("eptexttype", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(EPLANTEXTNUM, EPTEXT, EPTEXTDATE, EPTEXTTYPE);            
        }        

        public static class ColumnNames
        {
            public const string EPLANTEXTNUM = "eplantextnum";
            public const string EPTEXT = "eptext";
            public const string EPTEXTDATE = "eptextdate";
            public const string EPTEXTTYPE = "eptexttype";
        }        

        private long _eplantextnum;
        /// <summary>
        /// Fields start at shared defaults: the default string for the text and the shared default
        /// DateTime constant for the date.
        /// </summary>
        private string _eptext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _eptextdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// eptexttype is a plain integer, and this class gives its values no meaning.
        /// </summary>
        private long _eptexttype;
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this DataObject.
        /// </summary>
        /// <returns>TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {            
            return _tableDef;
        }
        public eplantext()
        {
        }

        [System.NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();

        ///<summary>
        ///Maxnum key 
        ///</summary>
        public long eplantextnum
        {
            get { return _eplantextnum; }
            set { setFieldIfDifferent(ref _eplantextnum, value, "eplantextnum"); }
        }

        ///<summary>
        ///Text Note 
        ///</summary>
        public string eptext
        {
            get { return _eptext; }
            set { setFieldIfDifferent(ref _eptext, value, "eptext"); }
        }

        ///<summary>
        ///Date of text note 
        ///</summary>
        public System.DateTime eptextdate
        {
            get { return _eptextdate; }
            set { setFieldIfDifferent(ref _eptextdate, value, "eptextdate"); }
        }

        public long eptexttype
        {
            get { return _eptexttype; }
            set { setFieldIfDifferent(ref _eptexttype, value, "eptexttype"); }
        }
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name is cached on first read and matches the table name passed
                    // below.
                    _tableName = typeof(eplantext).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // The mapping order follows the schema: key, text, date, type.
                objectMapper.MapColumn(ref _eplantextnum, Columns.EPLANTEXTNUM);
                objectMapper.MapColumn(ref _eptext, Columns.EPTEXT);
                objectMapper.MapColumn(ref _eptextdate, Columns.EPTEXTDATE);
                objectMapper.MapColumn(ref _eptexttype, Columns.EPTEXTTYPE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A new note with eplantextnum 0 gets a key from
            // KeyGenerator for LegacyKeys.EPlanTextNum, while one loaded with 40 keeps 40.
            if (eplantextnum == 0)
            {
                eplantextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPlanTextNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var eplantextnumDef = new Meldanix.Data.ColumnDefinition("eplantextnum", Meldanix.Data.DataType.Integer);
            eplantextnumDef.Property = "_eplantextnum";
            eplantextnumDef.IsPrimary = true;
            eplantextnumDef.IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey; the three other columns set 0.
            eplantextnumDef.MaxNumKey = 614;

            // This is a Memo type with length 64000, unlike the fixed-length Char text columns of
            // the other tables.
            var eptextDef = new Meldanix.Data.ColumnDefinition("eptext", Meldanix.Data.DataType.Memo, 64000);
            eptextDef.Property = "_eptext";
            eptextDef.IsPrimary = false;
            eptextDef.IsIdentity = false;
            eptextDef.MaxNumKey = 0;

            var eptextdateDef = new Meldanix.Data.ColumnDefinition("eptextdate", Meldanix.Data.DataType.DateTime);
            eptextdateDef.Property = "_eptextdate";
            eptextdateDef.IsPrimary = false;
            eptextdateDef.IsIdentity = false;
            eptextdateDef.MaxNumKey = 0;

            var eptexttypeDef = new Meldanix.Data.ColumnDefinition("eptexttype", Meldanix.Data.DataType.Integer);
            eptexttypeDef.Property = "_eptexttype";
            eptexttypeDef.IsPrimary = false;
            eptexttypeDef.IsIdentity = false;
            eptexttypeDef.MaxNumKey = 0;


            // This unique index covers the key alone, and both the index and the table use
            // DbSpace.USERIDX.
            var index0 = new Meldanix.Data.IndexDefinition("eplantext1", new Meldanix.Data.ColumnDefinition[] { eplantextnumDef }, Meldanix.Data.DbSpace.USERIDX);
            index0.IsUnique = true;
            return new Meldanix.Data.TableDefinition("eplantext", new Meldanix.Data.ColumnDefinition[] { eplantextnumDef, eptextDef, eptextdateDef, eptexttypeDef }, new Meldanix.Data.IndexDefinition[] { index0 }, Meldanix.Data.DbSpace.USERIDX, typeof(FenteLor.eplantext), "dranerel");
        }
    }
}
