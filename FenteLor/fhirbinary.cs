namespace FenteLor
{
    using System;

    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class fhirbinary : DataObject
    {
        /// <summary>
        /// String fields start at the shared default rather than null, so a new object can be saved
        /// before every string is set.
        /// </summary>
        private string _fhirresourceid = Default.ONBASE_DEFAULT_STRING;
        private long _fhirsize;
        private string _fhirhash = Default.ONBASE_DEFAULT_STRING;
        private long _fhirversionid;
        /// <summary>
        /// The timestamp starts at the shared default date instead of DateTime.MinValue.
        /// </summary>
        private DateTime _fhirlastupdated = Default.ONBASE_DEFAULT_DATETIME;
        private long _fhirmimetypenum;
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        private long _flags;
        /// <summary>
        /// The primary key stays 0 until SetMaxnumKey assigns it.
        /// </summary>
        private long _fhirbinarynum;


        /// <summary>
        /// The table definition is shared by all instances and is built once per type. The nested
        /// Columns class reads it when its own static fields are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long fhirbinarynum
        {
            get { return _fhirbinarynum; }
            // setFieldIfDifferent takes the column name as text. That name must match a column in
            // initTableDef for change tracking to point at the right column.
            set { setFieldIfDifferent(ref _fhirbinarynum, value, "fhirbinarynum"); }
        }

        public string fhirresourceid
        {
            get { return _fhirresourceid; }
            set { setFieldIfDifferent(ref _fhirresourceid, value, "fhirresourceid"); }
        }

        public long fhirsize
        {
            get { return _fhirsize; }
            set { setFieldIfDifferent(ref _fhirsize, value, "fhirsize"); }
        }

        public string fhirhash
        {
            get { return _fhirhash; }
            set { setFieldIfDifferent(ref _fhirhash, value, "fhirhash"); }
        }

        public long fhirversionid
        {
            get { return _fhirversionid; }
            set { setFieldIfDifferent(ref _fhirversionid, value, "fhirversionid"); }
        }

        public DateTime fhirlastupdated
        {
            get { return _fhirlastupdated; }
            set { setFieldIfDifferent(ref _fhirlastupdated, value, "fhirlastupdated"); }
        }

        public long fhirmimetypenum
        {
            get { return _fhirmimetypenum; }
            set { setFieldIfDifferent(ref _fhirmimetypenum, value, "fhirmimetypenum"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long docrevnum
        {
            get { return _docrevnum; }
            set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }

        public long filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        ///  The default name of the table that this class maps to.
        /// </summary>
        public static string TableName
        {
            get
            {
                // If several threads make the first call at once, each may compute the value, but
                // all get the same type name.
                if (_tableName == null)
                {
                    // The name comes from the class name. It equals the "fhirbinary" literal in
                    // initTableDef only while the class keeps that name.
                    _tableName = typeof(fhirbinary).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the DataObject class to the corresponding columns to be used in SQL queries.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field by ref to its column. Reads and writes go
            // straight to the fields and skip the property setters.
            builder.SetMapAction(
                objectMapper =>
                {
                    // The primary key is mapped first here, in the same order as initTableDef and
                    // Columns.All.
                    objectMapper.MapColumn(ref _fhirbinarynum, Columns.FHIRBINARYNUM);
                    objectMapper.MapColumn(ref _fhirresourceid, Columns.FHIRRESOURCEID);
                    objectMapper.MapColumn(ref _fhirsize, Columns.FHIRSIZE);
                    objectMapper.MapColumn(ref _fhirhash, Columns.FHIRHASH);
                    objectMapper.MapColumn(ref _fhirversionid, Columns.FHIRVERSIONID);
                    objectMapper.MapColumn(ref _fhirlastupdated, Columns.FHIRLASTUPDATED);
                    objectMapper.MapColumn(ref _fhirmimetypenum, Columns.FHIRMIMETYPENUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                    objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Sets the maxnum key in the specified data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key is treated as "not yet assigned", so only a new record draws a key. An
            // existing key is left alone, and calling this twice never uses up a second number.
            if (this.fhirbinarynum == 0)
            {
                // The key comes from the legacy counter named FhirBinaryNum in the given data
                // source, not from a database identity. IsIdentity is false on the primary column
                // for this reason.
                // Assigning through the property rather than the field makes setFieldIfDifferent
                // record the new key as a change, so it is written on save.
                this.fhirbinarynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FhirBinaryNum);
            }
        }

        /// <summary>
        /// Flag specifying whether or not the object uses a non-standard key generation method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Every instance reports standard key generation, so SetMaxnumKey is the path that
            // fills the primary key.
            get { return false; }
        }


        /// <summary>
        /// Contains the column name constants for the database table that this class object maps to.
        /// Use Columns.ColumnName in SQL queries instead of
        /// actual strings to ensure that Software code won't break between releases if there are modifications to this table's schema.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn FHIRBINARYNUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirbinarynum", _tableDef);

            /// <summary>
            /// This is a CHAR(80) column in the current fhirbinary class object.
            /// </summary>
            public static readonly CharColumn FHIRRESOURCEID
                = Meldanix.Data.DatabaseColumn.Create<CharColumn>("fhirresourceid", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn FHIRSIZE
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirsize", _tableDef);

            /// <summary>
            /// This is a CHAR(40) column in the current fhirbinary class object.
            /// </summary>
            public static readonly CharColumn FHIRHASH
                = Meldanix.Data.DatabaseColumn.Create<CharColumn>("fhirhash", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn FHIRVERSIONID
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirversionid", _tableDef);

            /// <summary>
            /// This is a DATETIME column in the current fhirbinary class object.
            /// </summary>
            public static readonly DateTimeColumn FHIRLASTUPDATED
                = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("fhirlastupdated", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn FHIRMIMETYPENUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirmimetypenum", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn DOCREVNUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn FILETYPENUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public static readonly IntegerColumn FLAGS
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All columns in the current fhirbinary class object.
            /// </summary>
            public static readonly AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
                {
                    FHIRBINARYNUM,
                    FHIRRESOURCEID,
                    FHIRSIZE,
                    FHIRHASH,
                    FHIRVERSIONID,
                    FHIRLASTUPDATED,
                    FHIRMIMETYPENUM,
                    ITEMNUM,
                    DOCREVNUM,
                    FILETYPENUM,
                    FLAGS
                });
        }

        /// <summary>
        /// Contains the column name constants for the database table that this class object maps to.
        /// It can be very useful, for example, if someone wants to create a dynamic where clause using the column name.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRBINARYNUM = "fhirbinarynum";

            /// <summary>
            /// This is a CHAR(80) column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRRESOURCEID = "fhirresourceid";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRSIZE = "fhirsize";

            /// <summary>
            /// This is a CHAR(40) column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRHASH = "fhirhash";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRVERSIONID = "fhirversionid";

            /// <summary>
            /// This is a DATETIME column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRLASTUPDATED = "fhirlastupdated";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string FHIRMIMETYPENUM = "fhirmimetypenum";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string DOCREVNUM = "docrevnum";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string FILETYPENUM = "filetypenum";

            /// <summary>
            /// This is an INTEGER column in the current fhirbinary class object.
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// This runs once, from the static initializer of _tableDef, before Columns can use the
        /// definition. The column names here must match the Columns and ColumnNames strings and the
        /// setFieldIfDifferent names, or the column is not found.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This is the only primary column. MaxNumKey pairs it with key generation, and all
            // other columns use 0.
            ColumnDefinition fhirbinarynum_column =
                new ColumnDefinition("fhirbinarynum", DataType.Integer)
                {
                    Property = "_fhirbinarynum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1342,
                };
            // CHAR(80) caps the resource id. A longer value set on fhirresourceid will not fit the
            // column.
            ColumnDefinition fhirresourceid_column =
                new ColumnDefinition("fhirresourceid", DataType.Char, 80)
                {
                    Property = "_fhirresourceid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirsize_column =
                new ColumnDefinition("fhirsize", DataType.Integer)
                {
                    Property = "_fhirsize",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // The hash is stored as CHAR(40), so the text form of the hash must be 40 characters
            // or fewer.
            ColumnDefinition fhirhash_column =
                new ColumnDefinition("fhirhash", DataType.Char, 40)
                {
                    Property = "_fhirhash",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirversionid_column =
                new ColumnDefinition("fhirversionid", DataType.Integer)
                {
                    Property = "_fhirversionid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirlastupdated_column =
                new ColumnDefinition("fhirlastupdated", DataType.DateTime)
                {
                    Property = "_fhirlastupdated",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirmimetypenum_column =
                new ColumnDefinition("fhirmimetypenum", DataType.Integer)
                {
                    Property = "_fhirmimetypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition itemnum_column =
                new ColumnDefinition("itemnum", DataType.Integer)
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition docrevnum_column =
                new ColumnDefinition("docrevnum", DataType.Integer)
                {
                    Property = "_docrevnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition filetypenum_column =
                new ColumnDefinition("filetypenum", DataType.Integer)
                {
                    Property = "_filetypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition flags_column =
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };

            // This order is the table's column order. It matches Columns.All and the MapColumn
            // calls, so a new column should go in the same place in all three.
            ColumnDefinition[] columns =
            {
                fhirbinarynum_column,
                fhirresourceid_column,
                fhirsize_column,
                fhirhash_column,
                fhirversionid_column,
                fhirlastupdated_column,
                fhirmimetypenum_column,
                itemnum_column,
                docrevnum_column,
                filetypenum_column,
                flags_column
            };

            // fhirbinary2 is unique on fhirresourceid, so no two rows may share a resource id. Two
            // new rows left at the same default resource id would collide on insert.
            var indices = new[]
            {
                new IndexDefinition("fhirbinary1", new []{fhirbinarynum_column}, DbSpace.BLOB){IsUnique = true},
                new IndexDefinition("fhirbinary2", new []{fhirresourceid_column}, DbSpace.BLOB){IsUnique = true},
                new IndexDefinition("fhirbinary3", new []{itemnum_column}, DbSpace.BLOB)
            };

            // The table and every index live in DbSpace.BLOB. If the table's space changes, the
            // three indices should be checked too.
            return new TableDefinition("fhirbinary", columns, indices, DbSpace.BLOB, typeof(fhirbinary), "dranerel");
        }

        #region Constructors
        /// <summary>
        /// Regular constructor for fhirbinary, which supplies sensible defaults to the object properties if possible.
        /// </summary>
        public fhirbinary()
        {
        }
        #endregion
    }
}
