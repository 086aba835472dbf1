using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Normal Data Objects (SQL Tables) are classes and should end with s extension.
    ///
    ///
    ///
    ///
    /// Numbers at start of each line will indicate the header/ required item if they are missing.
    ///
    ///
    /// 1: This line sets the base class, it can also be something like Lookup if it is a Lookup class (table)
    /// 2: [Serializable] is needed if you you need to serialized the object to pass it arround either to the
    ///     encode_systemdata to be used else were or to be sent from one server to another.
    /// 3: We have a public static class for keeping track of the table name ('this is the class these word')
    ///     *** ALL TABLE NAMES ARE *** Lower cased.
    /// 4: This is required it determines the parameters used to create the table.
    /// 5: public static class Columns, holds all the properties of this object.  The word here is used
    ///     when you need to search or use this table.
    ///            example DataAccess.Search<DocName>.Where(k=>k.Columns.NAME,docname);
    /// ***Property*** these are needed for getting starting values and setting new ones, you will see SET code if
    ///         the values must not be left empty.
    /// 6: This is optional and should not be here unless it is needed.
    ///         This sets a MaxNum Primary Key for a Non Standard Primary key (anything but auto generated numbers)
    /// 7: This says this table uses Non Standard Keys.
    ///
    /// </summary>
    [Serializable] // 2
    public sealed class idpclaimtype : DataObject // 1
    {
        ////The member Variables correspond to the DataColumns and will be used in our Define Table and through out the class.
        ////These MUST start with "_" and be named the SAME as the DataColumn.

        private long _idpclaimtypenum;
        /// <summary>
        /// Both text fields start at the shared default string and not at null, so a new object can
        /// be saved before any name or description is set.
        /// </summary>
        private string _idpclaimtypename = Default.ONBASE_DEFAULT_STRING;
        private string _description = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        // 3
        private static string _tableName;

        /// <summary>
        /// This class DEFINES the table.  It is called upon whenever a column is acted on.
        /// (Query Created, Query Read, Save, etc)
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition() // 4
        {
            // All instances share this single static definition, so any column change in
            // initTableDef affects every claim type row.
            return _tableDef;
        }

        /////Put in all variables and column names.

        /// <summary>
        /// </summary>
        public long idpclaimtypenum // 5
        {
            get { return _idpclaimtypenum; }
            set
            {
                setFieldIfDifferent(ref _idpclaimtypenum, value, "idpclaimtypenum");
            }
        }
        /// <summary>
        /// </summary>
        public string idpclaimtypename // 5
        {
            get { return _idpclaimtypename; }
            set
            {
                setFieldIfDifferent(ref _idpclaimtypename, value, "idpclaimtypename");
            }
        }
        /// <summary>
        /// </summary>
        public string description // 5
        {
            get { return _description; }
            set
            {
                setFieldIfDifferent(ref _description, value, "description");
            }
        }
        /// <summary>
        /// </summary>
        public long flags // 5
        {
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// This should not have to be change as this is auto-generated.  If you HAVE to change it please make sure it has this
        /// 'this is the class these words'
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is the class name, so renaming the class renames what
                    // TableName reports; it must stay equal to the "idpclaimtype" string given in
                    // initTableDef.
                    _tableName = typeof(idpclaimtype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// This is our constructor of the table.
        /// There are three(3) important parts to it.
        /// COLUMNS    (public static class Columns)
        /// PROPERTIES ( anything that is public bool XXXXX)
        /// METHOD     (the mapper)
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) // 5
        {
            // 5
            builder.SetMapAction(
                objectMapper =>
                {
                    // 5
                    objectMapper.MapColumn(ref _idpclaimtypenum, Columns.IDPCLAIMTYPENUM);

                    // 5
                    objectMapper.MapColumn(ref _idpclaimtypename, Columns.IDPCLAIMTYPENAME);

                    // 5
                    objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);

                    // 5
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);

                }
            );
        }

        /// <summary>
        /// This allows the setting of a new value for newly inserted segment is a primary key is set, and the key is 0.
        /// </summary>
        /// <param name="dataSourceName">data source name value to utilize </param>
        public override void SetMaxnumKey(string dataSourceName)  // 6
        {
            // Expected format: {PrimaryKey} for legacy keys. This will throw if {PrimaryKey} isn't specified
            if (idpclaimtypenum == 0)
            {
                // A key is drawn only while idpclaimtypenum is 0, so explicitly assigned keys are
                // kept and a repeated call does not use up another key.
                idpclaimtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderClaimTypeNum);
            }
        }

        /// <summary>
        /// Data Object can have non primary keys that are still legacy keys
        /// </summary>
        public override bool UseNonStandardKeyGeneration // 7
        {
            // False means the primary key is always filled by SetMaxnumKey rather than by another
            // key rule.
            get { return false; }
        }


        /// <summary>
        /// Do not mess with this.  This makes the table definition.
        /// </summary>
        /// <returns>The created table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the column count; a new column also needs its field,
            // mapper entry, Columns entry and ColumnNames constant.
            var columns = new ColumnDefinition[4];

            // 5
            columns[0] = new ColumnDefinition("idpclaimtypenum", DataType.Integer)
            {
                Property = "_idpclaimtypenum", // 5
                IsPrimary = true, // 5
                IsIdentity = false, // 5
                MaxNumKey = 1167, // 5
            };
            // 5
            columns[1] = new ColumnDefinition("idpclaimtypename", DataType.Char, 100)
            {
                Property = "_idpclaimtypename", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[2] = new ColumnDefinition("description", DataType.Char, 255)
            {
                Property = "_description", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[3] = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };

            // Only the primary key is indexed, and uniquely; the name column has no index and no
            // uniqueness rule here, so duplicate names are not blocked by the table.
            var indexes = new IndexDefinition[1];

            indexes[0] = new IndexDefinition("idpclaimtype1", new[] { columns[0] }, DbSpace.Index)
            {
                IsUnique = true,
            };


            // This table name and the class name must match, since TableName is derived from
            // typeof(idpclaimtype).Name.
            var definition = new TableDefinition("idpclaimtype", columns, indexes, DbSpace.Data, // 4
                    typeof(idpclaimtype), // 5
                    "dranerel") // 4 (encode_systemdata)
                    ;

            return definition;
        }

        /// <summary>
        /// The table definition shared by all instances of this object.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef(); // 4
        /// <summary> Do not remove. </summary>
        public idpclaimtype() { }
        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class Columns
        {
            // 5
            public static readonly IntegerColumn IDPCLAIMTYPENUM = DatabaseColumn.Create<IntegerColumn>("idpclaimtypenum", _tableDef);
            // 5
            public static readonly CharColumn IDPCLAIMTYPENAME = DatabaseColumn.Create<CharColumn>("idpclaimtypename", _tableDef);
            // 5
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            // 5
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            // 5 
            public static readonly AllColumns All = DatabaseColumn.Create(IDPCLAIMTYPENUM, IDPCLAIMTYPENAME, DESCRIPTION, FLAGS);
        }

        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must match the column names in initTableDef exactly, as they are the
            /// plain-string form of the same columns.
            /// </summary>
            public const string IDPCLAIMTYPENUM = "idpclaimtypenum";

            public const string IDPCLAIMTYPENAME = "idpclaimtypename";

            public const string DESCRIPTION = "description";

            public const string FLAGS = "flags";
        }

    }
}
