using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides the data object for oaserverkeys records.
    /// </summary>
    [Serializable]
    public sealed partial class oaserverkeys : DataObject
    {
        /// <summary>
        /// As with the other tables, the definition is built once during static initialization,
        /// before the Columns handles read it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Simple columns for oaserverkeys.
        /// </summary>
        public static class Columns
        {
            /// <summary>Identifies the column named "oaservername".</summary>
            public static readonly CharColumn OASERVERNAME = DatabaseColumn.Create<CharColumn>("oaservername", oaserverkeys._tableDef);
            /// <summary>Identifies the column named "keytypenum".</summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", oaserverkeys._tableDef);
            /// <summary>Identifies the column named "oapropertyname".</summary>
            public static readonly CharColumn OAPROPERTYNAME = DatabaseColumn.Create<CharColumn>("oapropertyname", oaserverkeys._tableDef);


            /// <summary>Represents all of the columns in the oaserverkeys table.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OASERVERNAME, KEYTYPENUM, OAPROPERTYNAME } );
        }

        /// <summary>
        /// Simple column names for oaserverkeys.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Identifies the column named "oaservername".</summary>
            public const string OASERVERNAME = "oaservername";
            /// <summary>Identifies the column named "keytypenum".</summary>
            public const string KEYTYPENUM = "keytypenum";
            /// <summary>Identifies the column named "oapropertyname".</summary>
            public const string OAPROPERTYNAME = "oapropertyname";
        }

        /// <summary>
        /// Key fields start at the default string and 0. A new row saved without setting them would
        /// use those values as its key.
        /// </summary>
        private string _oaservername = Default.ONBASE_DEFAULT_STRING;
        private long _keytypenum;
        private string _oapropertyname = Default.ONBASE_DEFAULT_STRING;
	    private static string _tableName;

        /// <summary>
        /// Gets this table's <see cref="TableDefinition"/>.
        /// </summary>
        /// <returns>A <see cref="TableDefinition"/>.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the oaservername field.
        /// </summary>
        public string oaservername
        {
            get { return _oaservername; }
            set { setFieldIfDifferent<string>(ref _oaservername, value, "oaservername"); }
        }

        /// <summary>
        /// Gets or sets the keytypenum field.
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
        }

        /// <summary>
        /// Gets or sets the oapropertyname field.
        /// </summary>
        public string oapropertyname
        {
            get { return _oapropertyname; }
            set { setFieldIfDifferent<string>(ref _oapropertyname, value, "oapropertyname"); }
        }

        /// <summary>
        /// Get the table name for this DataObject definition
        /// </summary>
        public static new string TableName
        {
            get
            {
                if ( null == _tableName )
                {
                    _tableName = typeof(oaserverkeys).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Constructs a new oaserverkeys.
        /// </summary>
        public oaserverkeys() {}

        /// <summary>
        /// Method that can be overridden to perform custom column initialization.
        /// </summary>
        /// <param name="builder">DatabaseColumnBuilder to manage creation and mapping of columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
						// Field binding goes by reference, so reading a row fills the private
						// fields without going through the change-tracking setters.
						objectMapper.MapColumn(ref _oaservername, oaserverkeys.Columns.OASERVERNAME);
						objectMapper.MapColumn(ref _keytypenum, oaserverkeys.Columns.KEYTYPENUM);
						objectMapper.MapColumn(ref _oapropertyname, oaserverkeys.Columns.OAPROPERTYNAME);

                });
        }

        /// <summary>
        /// Max value to primary key columns
        /// </summary>
        /// <param name="dataSourceName">names of DataSource Key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// The value which determines whether or not to use custom key generator
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Initilizes the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Create the columns
            ColumnDefinition[] columns = new ColumnDefinition[3];
            // The width of 255 matches oaservername in the oaserver table, so any server name that
            // fits there also fits here.
            columns[0] = new ColumnDefinition("oaservername", DataType.Char, 255);
            columns[0].Property = "_oaservername";
            // The primary key is the pair oaservername and keytypenum, so one server name carries
            // at most one property name per key type. Neither part is generated, so callers must
            // set both before saving.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("keytypenum", DataType.Integer);
            columns[1].Property = "_keytypenum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("oapropertyname", DataType.Char, 64);
            columns[2].Property = "_oapropertyname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // Create the indexes
            IndexDefinition[] indices = new IndexDefinition[1];
            // This index covers the same two columns as the primary key but is not marked unique.
            // Uniqueness of the pair then rests on the primary key definition, not on this index.
            indices[0] = new IndexDefinition("oaserverkeys2", new ColumnDefinition[] { columns[0], columns[1]}, DbSpace.TableData);

            // Create the table
            return new TableDefinition("oaserverkeys", columns, indices, DbSpace.TableData, typeof(oaserverkeys), "dranerel");
        }
    }
}
