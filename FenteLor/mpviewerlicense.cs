/*
 * Maps one row of the mpviewerlicense table to an object with an integer key and two character
 * columns, under schema dranerel in the CONFIG dbspace. initTableDef builds the table definition
 * once, when the class initializes, and the Columns class builds its column objects from it.
 * Setters pass each change to setFieldIfDifferent with its column name, while InitializeColumns
 * binds the fields by reference for the mapper. SetMaxnumKey assigns mpviewerlicnum from the key
 * generator only while it is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Keys:
    /// primary key mpviewerlicense1 on mpviewerlicnum
    /// unique index mpviewerlicense2 on mpviewername
    /// </summary>
    [Serializable]
    public sealed partial class mpviewerlicense : DataObject {
        /// <summary>
        /// The class constructor
        /// </summary>
        public mpviewerlicense()
        {
        }

        /// <summary>
        /// The dataobject's table containing all of the dataobject's information about the table and it's columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Table Fields

        /// <summary>
        /// Primary key. It is 0 until SetMaxnumKey or the caller sets it.
        /// </summary>
        private long _mpviewerlicnum;

        /// <summary>
        /// Both string fields start at the shared default string rather than null.
        /// </summary>
        private string _mpviewername = Default.ONBASE_DEFAULT_STRING;

        private string _mpviewerkey = Default.ONBASE_DEFAULT_STRING;

        #endregion

        public static class Columns
        {
            /// <summary>
            /// These names repeat the strings in initTableDef and ColumnNames, so they must change
            /// together.
            /// </summary>
            public static readonly IntegerColumn MPVIEWERLICNUM = DatabaseColumn.Create<IntegerColumn>("mpviewerlicnum", _tableDef);
            public static readonly CharColumn MPVIEWERNAME = DatabaseColumn.Create<CharColumn>("mpviewername", _tableDef);
            public static readonly CharColumn MPVIEWERKEY = DatabaseColumn.Create<CharColumn>("mpviewerkey", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                MPVIEWERLICNUM,
                MPVIEWERNAME,
                MPVIEWERKEY
            );
        }

        public static class ColumnNames
        {
            public const string MPVIEWERLICNUM = "mpviewerlicnum";
            public const string MPVIEWERNAME = "mpviewername";
            public const string MPVIEWERKEY = "mpviewerkey";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long mpviewerlicnum {
            get {
                return _mpviewerlicnum;
            }
            set {
                // Hands the field by reference, the value and the column name to
                // setFieldIfDifferent.
                setFieldIfDifferent(ref _mpviewerlicnum, value, "mpviewerlicnum");
            }
        }

        public string mpviewername
        {
            get
            {
                return _mpviewername;
            }
            set
            {
                setFieldIfDifferent(ref _mpviewername, value, "mpviewername" );
            }
        }

        public string mpviewerkey
        {
            get
            {
                return _mpviewerkey;
            }
            set
            {
                setFieldIfDifferent(ref _mpviewerkey, value, "mpviewerkey" );
            }
        }

        private static string _tableName = null;

        /// <summary>
        /// Gets the name of the actual table this dataobject implements
        /// </summary>
        /// <value>
        /// The name of the table
        /// </value>
        public static string TableName
        {
            get
            {
                // Cached from the class name on the first read. It matches "mpviewerlicense" in
                // initTableDef only while the class keeps that name.
                if (_tableName == null)
                    _tableName = typeof(mpviewerlicense).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are bound by reference, so mapped values bypass the setters.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _mpviewerlicnum, mpviewerlicense.Columns.MPVIEWERLICNUM);
                    objectMapper.MapColumn(ref _mpviewername, mpviewerlicense.Columns.MPVIEWERNAME);
                    objectMapper.MapColumn(ref _mpviewerkey, mpviewerlicense.Columns.MPVIEWERKEY);
                }
            );
        }

        /// <summary>
        /// Called by the static _tableDef initializer. Reading Columns here would meet a null
        /// _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]{
                new ColumnDefinition("mpviewerlicnum", DataType.INTEGER)
                {
                    // The field name is given as a string and does not follow a rename.
                    Property = "_mpviewerlicnum",
                    IsPrimary = true,
                    MaxNumKey = 1131
                },
                new ColumnDefinition("mpviewername", DataType.CHAR, 50)
                {
                    Property = "_mpviewername"
                },
                new ColumnDefinition("mpviewerkey", DataType.CHAR, 100)
                {
                    Property = "_mpviewerkey"
                },
            };

            // Both indexes set IsUnique, so mpviewername, at columns[1] by position, is declared
            // unique as well as the key.
            var indexes = new[]{
                new IndexDefinition("mpviewerlicense1", new ColumnDefinition[] { columns[0] }, DbSpace.CONFIG)
                {
                    IsUnique = true
                },
                new IndexDefinition("mpviewerlicense2", new ColumnDefinition[] { columns[1] }, DbSpace.CONFIG)
                {
                    IsUnique = true
                },
            };

            // The definition is held in a local variable and returned unchanged.
            TableDefinition tableDef = new TableDefinition(
                tableName: "mpviewerlicense",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.CONFIG,
                dataObjectType: typeof(mpviewerlicense),
                schemaName: "dranerel"
            );

            return tableDef;
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Replaces mpviewerlicnum only when it is 0, keeping any key already present.
            if(mpviewerlicnum == 0)
                mpviewerlicnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPlayerViewerLicenseNum);
        }

        public override bool UseNonStandardKeyGeneration => false;

    }
}
