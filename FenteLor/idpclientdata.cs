using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// internal table only
    ///
    ///
    /// Numbers at start of each line will indicate the header/ required item if they are missing.
    ///
    ///
    /// 1: This line sets the base class, it can also be something like Lookup if it is a Lookup class (table)
    /// 2: [Serializable] is needed if you you need to serialized the object to pass it arround either to the
    ///     encode_systemdata to be used else were or to be sent from one server to another.
    /// 3: We have a public static class for keeping track of the table name (the name of the table in sql)
    ///     *** ALL TABLE NAMES ARE *** lower cased, with no spaces or special characters.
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
    public sealed class idpclientdata : DataObject // 1
    {
        ////The member Variables correspond to the DataColumns and will be used in our Define Table and through out the class.
        ////These MUST start with "_" and be named the SAME as the DataColumn.
        private long _obblobnum;
        /// <summary>
        /// There is no primary key on this table, so a row is identified by obblobnum together with
        /// seqnum, both of which the caller must set.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// The data starts at the shared default string rather than null, so a new row can be saved
        /// without content.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;

        // 3
        private static string _tableName;

        /// <summary>
        /// This class DEFINES the table.  It is called upon whenever a column is acted on.
        /// (Query Created, Query Read, Save, etc)
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition() // 4
        {
            // Every instance shares this one static definition.
            return _tableDef;
        }

        /////Put in all variables and column names.

        /// <summary>
        /// The key for the obblob record that contains the client data.
        /// </summary>
        public long obblobnum // 5
        {
            get { return _obblobnum; }
            set
            {
                // obblobnum is the same value held in the obblobnum column of idpclient and
                // identityprovidersecrets, which is how those rows find their data here.
                setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
            }
        }
        /// <summary>
        /// Sequence number used when a data storage record contains multiple values.
        /// </summary>
        public long seqnum // 5
        {
            get { return _seqnum; }
            set
            {
                // When one obblobnum has several rows, seqnum keeps them apart and gives their
                // order, for example 0, 1 and 2 for a value split across three rows.
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// A client data record. The content is a serialized json document.
        /// </summary>
        public string obblobdata // 5
        {
            get { return _obblobdata; }
            set
            {
                setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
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
                    // The table name is the class name, so it must stay equal to the
                    // "idpclientdata" string in initTableDef.
                    _tableName = typeof(idpclientdata).Name;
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
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);

                    // 5
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);

                    // 5
                    objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);

                }
            );
        }

        /// <summary>
        /// This allows the setting of a new value for newly inserted segment is a primary key is set, and the key is 0.
        /// </summary>
        /// <param name="dataSourceName">data source name value to utilize </param>
        public override void SetMaxnumKey(string dataSourceName)  // 6
        {
        }

        /// <summary>
        /// Data Object can have non primary keys that are still legacy keys
        /// </summary>
        public override bool UseNonStandardKeyGeneration // 7
        {
            // False, together with the empty SetMaxnumKey, means no key is ever generated for this
            // table.
            get { return false; }
        }


        /// <summary>
        /// Do not mess with this.  This makes the table definition.
        /// </summary>
        /// <returns>The created table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the column count; none of these columns is primary, so
            // nothing here is filled in on save.
            var columns = new ColumnDefinition[3];

            // 5
            columns[0] = new ColumnDefinition("obblobnum", DataType.Integer)
            {
                Property = "_obblobnum", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[1] = new ColumnDefinition("seqnum", DataType.Integer)
            {
                Property = "_seqnum", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[2] = new ColumnDefinition("obblobdata", DataType.Varchar, 64000)
            {
                Property = "_obblobdata", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };

            // This index covers obblobnum then seqnum, so lookups by obblobnum alone or by both
            // use it, and it returns one record's rows in sequence order.
            var indexes = new IndexDefinition[1];

            // The index is not marked unique, so the table does not stop two rows sharing the same
            // obblobnum and seqnum.
            indexes[0] = new IndexDefinition("idpclientdata1", new[] { columns[0], columns[1] }, DbSpace.Index);


            // The data column is Varchar 64000, so content longer than that must be split across
            // rows using seqnum.
            var definition = new TableDefinition("idpclientdata", columns, indexes, DbSpace.Data, // 4
                    typeof(idpclientdata), // 5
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
        public idpclientdata() { }
        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class Columns
        {
            // 5
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            // 5
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            // 5
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            // 5 dont remove
            public static readonly AllColumns All = DatabaseColumn.Create(OBBLOBNUM, SEQNUM, OBBLOBDATA);
        }

        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The key for the record containing the client data.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// Sequence number in case record will be split
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// A client data record. The content is a serialized json document.
            /// </summary>
            public const string OBBLOBDATA = "obblobdata";
        }

    }
}
