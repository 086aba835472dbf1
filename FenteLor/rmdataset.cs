/*
 * Maps one row of the rmdataset table onto a serializable data object keyed by datasetid, with a
 * char name of length 100 and four long columns, one of them named parentid. The schema is built
 * once into a static TableDefinition. Instances return it from GetTableDefinition, and the nested
 * Columns holders are created against it. InitializeColumns binds the private fields to those
 * column objects, and property setters route changes through the base class. No key value is
 * produced here, because SetMaxnumKey has an empty body.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;


namespace FenteLor {
    [Serializable()]
    public sealed class rmdataset : Meldanix.Data.DataObject {
        /// <summary>
        /// Lazily filled cache behind TableName.
        /// </summary>
        static string _tableName;
        long _datasetid;
        /// <summary>
        /// Only the string field gets an explicit starting value; the long fields start at 0.
        /// </summary>
        string _datasetname = Common.Default.ONBASE_DEFAULT_STRING;
        long _bsharable;
        long _extappflags;
        long _parentid;
        long _flags;

        /// <summary>
        /// Every instance hands back the same static schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long datasetid {
            get { return _datasetid;  }
            // Writes go through setFieldIfDifferent with the field by reference and the property
            // name; reads return the field directly.
            set { base.setFieldIfDifferent(ref _datasetid, value, nameof(datasetid)); }
        }

        public string datasetname {
            get { return _datasetname; }
            set { base.setFieldIfDifferent(ref _datasetname, value, nameof(datasetname)); }
        }

        public long bsharable {
            get { return _bsharable; }
            set { base.setFieldIfDifferent(ref _bsharable, value, nameof(bsharable)); }
        }

        public long extappflags {
            get { return _extappflags; }
            set { base.setFieldIfDifferent(ref _extappflags, value, nameof(extappflags)); }
        }

        public long parentid {
            get { return _parentid; }
            set { base.setFieldIfDifferent(ref _parentid, value, nameof(parentid)); }
        }

        public long flags {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        /// <summary>
        /// <para>This property is the name of the table.</para>
        /// <para> The name is obtained by looking at the class definition that defines the schema for this object</para>
        /// </summary>
        public static string TableName {
            get {
                // The type name "rmdataset" matches the table name given to TableDefinition, so
                // the two agree without a separate constant.
                if (_tableName == null) {
                    _tableName = typeof(rmdataset).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance, so each ref points at this object's own field;
            // the six calls follow the column order of initTableDef.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _datasetid, Columns.DATASETID);
                objectMapper.MapColumn(ref _datasetname, Columns.DATASETNAME);
                objectMapper.MapColumn(ref _bsharable, Columns.BSHARABLE);
                objectMapper.MapColumn(ref _extappflags, Columns.EXTAPPFLAGS);
                objectMapper.MapColumn(ref _parentid, Columns.PARENTID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Nothing is assigned here, so datasetid stays as the caller set it, 0 on a new instance.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Returns true, consistent with the empty SetMaxnumKey and MaxNumKey of 0 on every column.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Initialized once; Columns depends on it being set, and touching Columns triggers this
        /// class's static initialization before Columns' own fields are created.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Create a column object that can be used with the new Select syntax
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn DATASETID = DatabaseColumn.Create<IntegerColumn>("datasetid", _tableDef);
            /// <summary>
            /// DATASETNAME is a CharColumn because initTableDef declares the column as Char with
            /// length 100.
            /// </summary>
            public static readonly CharColumn DATASETNAME = DatabaseColumn.Create<CharColumn>("datasetname", _tableDef);
            public static readonly IntegerColumn BSHARABLE = DatabaseColumn.Create<IntegerColumn>("bsharable", _tableDef);
            public static readonly IntegerColumn EXTAPPFLAGS = DatabaseColumn.Create<IntegerColumn>("extappflags", _tableDef);
            public static readonly IntegerColumn PARENTID = DatabaseColumn.Create<IntegerColumn>("parentid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All collects the six columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DATASETID, DATASETNAME, BSHARABLE, EXTAPPFLAGS, PARENTID, FLAGS });
        }

        /// <summary>
        /// Provides constant access to the column names for the rmdataset table.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Same literals as in Columns and initTableDef; keep all three in step.
            /// </summary>
            public const string DATASETID = "datasetid";
            public const string DATASETNAME = "datasetname";
            public const string BSHARABLE = "bsharable";
            public const string EXTAPPFLAGS = "extappflags";
            public const string PARENTID = "parentid";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef() {
            // The array length must equal the number of column definitions that follow, six here.
            ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[6];

            cols[0] = new Meldanix.Data.ColumnDefinition("datasetid", Meldanix.Data.DataType.Integer);
            // Property must spell the private field name exactly, because it is stored as a
            // string.
            cols[0].Property = "_datasetid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;

            cols[1] = new Meldanix.Data.ColumnDefinition("datasetname", Meldanix.Data.DataType.Char, 100);
            cols[1].Property = "_datasetname";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            cols[2] = new Meldanix.Data.ColumnDefinition("bsharable", Meldanix.Data.DataType.Integer);
            cols[2].Property = "_bsharable";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            cols[3] = new Meldanix.Data.ColumnDefinition("extappflags", Meldanix.Data.DataType.Integer);
            cols[3].Property = "_extappflags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            cols[4] = new Meldanix.Data.ColumnDefinition("parentid", Meldanix.Data.DataType.Integer);
            cols[4].Property = "_parentid";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;

            cols[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            cols[5].Property = "_flags";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;


            var indexes = new Meldanix.Data.IndexDefinition[1];

            // The unique index rmdataset1 covers datasetid alone and is placed in DataParkFixed,
            // like the table.
            indexes[0] = new Meldanix.Data.IndexDefinition("rmdataset1", new ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DataParkFixed);
            indexes[0].IsUnique = true;


            // Arguments are the table name, columns, indexes, storage space, the mapped type and
            // an owner string.
            return new TableDefinition(
                "rmdataset",
                cols,
                indexes,
                DbSpace.DataParkFixed,
                typeof(rmdataset), "dranerel");
        }


        /// <summary>
        /// The parameterless constructor leaves all fields at their initializers.
        /// </summary>
        public rmdataset() {}
    }
}
