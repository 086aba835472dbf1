/*
 * Maps one row of the userfolder table onto a serializable Meldanix data object with five columns:
 * the numeric userfoldernum key, a folder-name text column and three other integer columns. It
 * follows the same pattern as userenvscreen. initTableDef builds one static definition that
 * GetTableDefinition returns and the nested Columns class draws on, setters pass ColumnNames
 * constants to setFieldIfDifferent, and InitializeColumns binds each private field by reference to
 * its column. Unlike userenvscreen, userfoldernum is a primary column, and SetMaxnumKey fills it
 * from KeyGenerator while it is still 0.
 */
using System;
namespace FenteLor
{
    ///<summary>Represents the userfolder data object</summary>
    [Serializable]
    public sealed class userfolder : Meldanix.Data.DataObject
    {
        /// <summary>The underlying table's metadata</summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

         ///<summary>Member function for GetTableDefinition</summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>Member variable for userfoldernum</summary>
        private long _userfoldernum;
        /// <summary> ID for an userfoldernum row.</summary>
        public long userfoldernum
        {
            get { return _userfoldernum; }
            // Writing 0 here marks the row as unkeyed again, so the next SetMaxnumKey call assigns
            // a fresh key.
            set { setFieldIfDifferent(ref _userfoldernum, value, ColumnNames.USERFOLDERNUM); }
        }

        /// <summary>Member variable for userfoldername</summary>
        private string _userfoldername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Text column sized to 255 characters in initTableDef, starting at the shared default
        /// string.
        /// </summary>
        public string userfoldername
        {
            get { return _userfoldername; }
            set { setFieldIfDifferent(ref _userfoldername, value, ColumnNames.USERFOLDERNAME); }
        }

        /// <summary>Member variable for ownerusernum</summary>
        private long _ownerusernum;
        /// <summary>
        /// Indexed on its own by userfolder2.
        /// </summary>
        public long ownerusernum
        {
            get { return _ownerusernum; }
            set { setFieldIfDifferent(ref _ownerusernum, value, ColumnNames.OWNERUSERNUM); }
        }

        /// <summary>Member variable for behalfusernum</summary>
        private long _behalfusernum;
        /// <summary>
        /// Indexed on its own by userfolder3.
        /// </summary>
        public long behalfusernum
        {
            get { return _behalfusernum; }
            set { setFieldIfDifferent(ref _behalfusernum, value, ColumnNames.BEHALFUSERNUM); }
        }

        /// <summary>Member variable for flags</summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>Member variable for TableName</summary>
        private static string _tableName = null;
        /// <summary>the name of the table userfolder</summary>
        public static string TableName
        {
            get
            {
                // typeof(userfolder).Name yields "userfolder", which matches the table name passed
                // in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(userfolder).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the five backing fields by ref, in the same order as the column array, so the
        /// mapper writes them directly and bypasses the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                 objectMapper.MapColumn(ref _userfoldernum, Columns.USERFOLDERNUM);             
                 objectMapper.MapColumn(ref _userfoldername, Columns.USERFOLDERNAME);
                 objectMapper.MapColumn(ref _ownerusernum, Columns.OWNERUSERNUM);
                 objectMapper.MapColumn(ref _behalfusernum, Columns.BEHALFUSERNUM);
                 objectMapper.MapColumn(ref _flags, Columns.FLAGS);             
            });
        }

        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn USERFOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userfoldernum", _tableDef);
            public static readonly Meldanix.Data.CharColumn USERFOLDERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("userfoldername", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OWNERUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ownerusernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BEHALFUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("behalfusernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists the five columns in the same order as the array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {USERFOLDERNUM, USERFOLDERNAME, OWNERUSERNUM, BEHALFUSERNUM, FLAGS});
        }

        public static class ColumnNames {
            public const string USERFOLDERNUM = "userfoldernum";
            public const string USERFOLDERNAME = "userfoldername";
            public const string OWNERUSERNUM = "ownerusernum";
            public const string BEHALFUSERNUM = "behalfusernum";
            public const string FLAGS = "flags";
        }

        ///<summary>Sets the MaxnumKey field if necessary. KeyGenerator is used.</summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // 0 is a new object's default and means no key yet, while a nonzero value set by a
            // caller or mapped in from a row is kept. For example, a fresh userfolder gets a key
            // on its first call; a second call finds a nonzero value and does nothing.
            if(userfoldernum == 0)
            {
                // The number comes from the legacy key generator for the given data source, not
                // from the database; MaxNumKey on the userfoldernum column ties that column to the
                // same legacy key.
                // Assigned through the property, so the change is recorded for the userfoldernum
                // column like any other edit.
                userfoldernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserFolderNum);
            }
        }

        ///<summary>Member function for UseNonStandardKeyGeneration</summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] _columns = new Meldanix.Data.ColumnDefinition[5];
            // The only column marked primary and the only one with a nonzero MaxNumKey; IsIdentity
            // is false here as well.
            _columns[0] = new Meldanix.Data.ColumnDefinition("userfoldernum", Meldanix.Data.DataType.Integer); _columns[0].Property = "_userfoldernum"; _columns[0].IsPrimary = true; _columns[0].IsIdentity = false; _columns[0].MaxNumKey = 306;
            _columns[1] = new Meldanix.Data.ColumnDefinition("userfoldername", Meldanix.Data.DataType.Char, 255); _columns[1].Property = "_userfoldername"; _columns[1].IsPrimary = false; _columns[1].IsIdentity = false; _columns[1].MaxNumKey = 0;
            _columns[2] = new Meldanix.Data.ColumnDefinition("ownerusernum", Meldanix.Data.DataType.Integer); _columns[2].Property = "_ownerusernum"; _columns[2].IsPrimary = false; _columns[2].IsIdentity = false; _columns[2].MaxNumKey = 0;
            _columns[3] = new Meldanix.Data.ColumnDefinition("behalfusernum", Meldanix.Data.DataType.Integer); _columns[3].Property = "_behalfusernum"; _columns[3].IsPrimary = false; _columns[3].IsIdentity = false; _columns[3].MaxNumKey = 0;
            _columns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer); _columns[4].Property = "_flags"; _columns[4].IsPrimary = false; _columns[4].IsIdentity = false; _columns[4].MaxNumKey = 0;

            // All three indexes, like the table itself, go in DbSpace.Alternate. Only userfolder1,
            // on userfoldernum, is declared unique; userfolder2 on ownerusernum and userfolder3 on
            // behalfusernum are not.
            Meldanix.Data.IndexDefinition[] _indexes = new Meldanix.Data.IndexDefinition[3];
            _indexes[0] = new Meldanix.Data.IndexDefinition("userfolder1", new Meldanix.Data.ColumnDefinition[] {_columns[0]}, Meldanix.Data.DbSpace.Alternate) {IsUnique = true};             
            _indexes[1] = new Meldanix.Data.IndexDefinition("userfolder2", new Meldanix.Data.ColumnDefinition[] {_columns[2]}, Meldanix.Data.DbSpace.Alternate);             
            _indexes[2] = new Meldanix.Data.IndexDefinition("userfolder3", new Meldanix.Data.ColumnDefinition[] {_columns[3]}, Meldanix.Data.DbSpace.Alternate);             

            return new Meldanix.Data.TableDefinition("userfolder", _columns, _indexes, Meldanix.Data.DbSpace.Alternate, typeof(userfolder), "dranerel");
        }

        /// <summary>
        /// Every long field starts at 0, so userfoldernum stays unkeyed until SetMaxnumKey runs or
        /// a value is set.
        /// </summary>
        public userfolder():base() {
        }
    }
}
