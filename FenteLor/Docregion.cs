/*
 * Maps one row of the docregion table. The row holds an integer key docregionnum, a 50-character
 * name, a docviewnum, sequence and page numbers, position and size values with their units, invert
 * and rotation flags, and a general flags value. initTableDef builds the static table definition
 * once, and the nested Columns class creates typed handles against it. InitializeColumns hands
 * every private field by ref to the mapper in the same order as Columns.All, while the properties
 * read fields directly and write through setFieldIfDifferent with the column name. SetMaxnumKey
 * fills a zero key from KeyGenerator.GenerateLegacyKey, and the one index is on docviewnum rather
 * than on the key.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class docregion : Meldanix.Data.DataObject {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Starts from the shared default string constant rather than null, so a region whose name
        /// is never set passes that default to the mapper. Every long field starts at zero.
        /// </summary>
        private string _docregionname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The key. Zero means no key has been assigned yet, which is the value SetMaxnumKey checks
        /// for.
        /// </summary>
        private long _docregionnum;
        /// <summary>
        /// Not part of the key, but it is the column that the table's only index covers.
        /// </summary>
        private long _docviewnum;
        private long _seqnum;
        private long _pagenum;
        /// <summary>
        /// Position, size, unit and flag values are plain longs mapped to Integer columns. No code
        /// in this file checks their range, sign or relation to one another.
        /// </summary>
        private long _xpos;
        private long _ypos;
        private long _regionwidth;
        private long _regionheight;
        /// <summary>
        /// regionunits sits beside the position and size fields, but nothing here converts between
        /// units; the stored numbers are whatever the caller set.
        /// </summary>
        private long _regionunits;
        private long _invertflag;
        private long _rotationflag;
        private long _flags;
        private static string _tableName;

        /// <summary>
        /// Thirteen handles, one per column, each bound to _tableDef by name. docregionname is the
        /// only CharColumn; the rest are IntegerColumn.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn DOCREGIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docregionnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn DOCREGIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("docregionname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DOCVIEWNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docviewnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pagenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn XPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xpos", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn YPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ypos", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGIONWIDTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionwidth", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGIONHEIGHT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionheight", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGIONUNITS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("regionunits", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn INVERTFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("invertflag", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ROTATIONFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rotationflag", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the same thirteen handles in the same order as the table definition array
            /// and the map delegate.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] {
						DOCREGIONNUM,
						DOCREGIONNAME,
						DOCVIEWNUM,
						SEQNUM,
						PAGENUM,
						XPOS,
						YPOS,
						REGIONWIDTH,
						REGIONHEIGHT,
						REGIONUNITS,
						INVERTFLAG,
						ROTATIONFLAG,
						FLAGS
					});
        }
        /// <summary>
        /// Const copies of the same name strings used in Columns and initTableDef. A rename has to
        /// be made in all three places to keep them in step.
        /// </summary>
        public static class ColumnNames {
            public const string DOCREGIONNUM = "docregionnum";
            public const string DOCREGIONNAME = "docregionname";
            public const string DOCVIEWNUM = "docviewnum";
            public const string SEQNUM = "seqnum";
            public const string PAGENUM = "pagenum";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
            public const string REGIONWIDTH = "regionwidth";
            public const string REGIONHEIGHT = "regionheight";
            public const string REGIONUNITS = "regionunits";
            public const string INVERTFLAG = "invertflag";
            public const string ROTATIONFLAG = "rotationflag";
            public const string FLAGS = "flags";
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #region Properties

        public long docregionnum {
            get { return _docregionnum; }
            set { setFieldIfDifferent(ref _docregionnum, value, "docregionnum"); }
        }
        /// <summary>
        /// Width 50 is set only in the column definition; this setter passes any string on to
        /// setFieldIfDifferent.
        /// </summary>
        public string docregionname {
            get { return _docregionname; }
            set { setFieldIfDifferent(ref _docregionname, value, "docregionname"); }
        }
        public long docviewnum {
            get { return _docviewnum; }
            set { setFieldIfDifferent(ref _docviewnum, value, "docviewnum"); }
        }
        /// <summary>
        /// seqnum and pagenum are independent columns. No code here orders regions by them or keeps
        /// them unique.
        /// </summary>
        public long seqnum {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        public long pagenum {
            get { return _pagenum; }
            set { setFieldIfDifferent(ref _pagenum, value, "pagenum"); }
        }
        public long xpos {
            get { return _xpos; }
            set { setFieldIfDifferent(ref _xpos, value, "xpos"); }
        }
        public long ypos {
            get { return _ypos; }
            set { setFieldIfDifferent(ref _ypos, value, "ypos"); }
        }
        public long regionwidth {
            get { return _regionwidth; }
            set { setFieldIfDifferent(ref _regionwidth, value, "regionwidth"); }
        }
        public long regionheight {
            get { return _regionheight; }
            set { setFieldIfDifferent(ref _regionheight, value, "regionheight"); }
        }
        public long regionunits {
            get { return _regionunits; }
            set { setFieldIfDifferent(ref _regionunits, value, "regionunits"); }
        }
        public long invertflag {
            get { return _invertflag; }
            set { setFieldIfDifferent(ref _invertflag, value, "invertflag"); }
        }
        public long rotationflag {
            get { return _rotationflag; }
            set { setFieldIfDifferent(ref _rotationflag, value, "rotationflag"); }
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Computed on first read and cached as typeof(docregion).Name. It equals the table name in
        /// initTableDef because both are spelled docregion.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(docregion).Name;
                }
                return _tableName;
            }
        }
        #endregion
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each field is passed by ref, so the mapper can load or read it directly, bypassing
            // the property setters. The order follows Columns.All.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _docregionnum, Columns.DOCREGIONNUM);
                objectMapper.MapColumn(ref _docregionname, Columns.DOCREGIONNAME);
                objectMapper.MapColumn(ref _docviewnum, Columns.DOCVIEWNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                objectMapper.MapColumn(ref _regionwidth, Columns.REGIONWIDTH);
                objectMapper.MapColumn(ref _regionheight, Columns.REGIONHEIGHT);
                objectMapper.MapColumn(ref _regionunits, Columns.REGIONUNITS);
                objectMapper.MapColumn(ref _invertflag, Columns.INVERTFLAG);
                objectMapper.MapColumn(ref _rotationflag, Columns.ROTATIONFLAG);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. A region with docregionnum 0 gets a number from
        /// GenerateLegacyKey for the given data source name, while one with docregionnum 512 keeps
        /// 512. The check reads the field, but the write goes through the property.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (_docregionnum == 0) {
                docregionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocRegion);
            }
        }
        public override bool UseNonStandardKeyGeneration { 
            get {
                return false;
            }
        }
        /// <summary>
        /// Builds each column definition in one fixed pattern. First come the name and data type,
        /// then the backing field name as Property, then the key, identity and MaxNumKey settings
        /// inside a plain block that only groups the assignments.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition col_docregionnum;
            ColumnDefinition col_docregionname;
            ColumnDefinition col_docviewnum;
            ColumnDefinition col_seqnum;
            ColumnDefinition col_pagenum;
            ColumnDefinition col_xpos;
            ColumnDefinition col_ypos;
            ColumnDefinition col_regionwidth;
            ColumnDefinition col_regionheight;
            ColumnDefinition col_regionunits;
            ColumnDefinition col_invertflag;
            ColumnDefinition col_rotationflag;
            ColumnDefinition col_flags;
            col_docregionnum = new ColumnDefinition("docregionnum", DataType.Integer);
            {
                // Property holds the private field name, not the public property name, matching
                // the ref fields in the map delegate.
                col_docregionnum.Property = "_docregionnum";
                col_docregionnum.IsPrimary = true;
                col_docregionnum.IsIdentity = false;
                // docregionnum is the only primary column and the only one with a nonzero
                // MaxNumKey, which pairs it with SetMaxnumKey. IsIdentity is false, so it is not
                // declared as a database identity column.
                col_docregionnum.MaxNumKey = 139;
            }
            // The only character column, with width 50 as the third argument; integer columns give
            // no width.
            col_docregionname = new ColumnDefinition("docregionname", DataType.Char, 50);
            {
                col_docregionname.Property = "_docregionname";
                col_docregionname.IsPrimary = false;
                col_docregionname.IsIdentity = false;
                col_docregionname.MaxNumKey = 0;
            }
            col_docviewnum = new ColumnDefinition("docviewnum", DataType.Integer);
            {
                col_docviewnum.Property = "_docviewnum";
                col_docviewnum.IsPrimary = false;
                col_docviewnum.IsIdentity = false;
                col_docviewnum.MaxNumKey = 0;
            }
            col_seqnum = new ColumnDefinition("seqnum", DataType.Integer);
            {
                col_seqnum.Property = "_seqnum";
                col_seqnum.IsPrimary = false;
                col_seqnum.IsIdentity = false;
                col_seqnum.MaxNumKey = 0;
            }
            col_pagenum = new ColumnDefinition("pagenum", DataType.Integer);
            {
                col_pagenum.Property = "_pagenum";
                col_pagenum.IsPrimary = false;
                col_pagenum.IsIdentity = false;
                col_pagenum.MaxNumKey = 0;
            }
            col_xpos = new ColumnDefinition("xpos", DataType.Integer);
            {
                col_xpos.Property = "_xpos";
                col_xpos.IsPrimary = false;
                col_xpos.IsIdentity = false;
                col_xpos.MaxNumKey = 0;
            }
            col_ypos = new ColumnDefinition("ypos", DataType.Integer);
            {
                col_ypos.Property = "_ypos";
                col_ypos.IsPrimary = false;
                col_ypos.IsIdentity = false;
                col_ypos.MaxNumKey = 0;
            }
            col_regionwidth = new ColumnDefinition("regionwidth", DataType.Integer);
            {
                col_regionwidth.Property = "_regionwidth";
                col_regionwidth.IsPrimary = false;
                col_regionwidth.IsIdentity = false;
                col_regionwidth.MaxNumKey = 0;
            }
            col_regionheight = new ColumnDefinition("regionheight", DataType.Integer);
            {
                col_regionheight.Property = "_regionheight";
                col_regionheight.IsPrimary = false;
                col_regionheight.IsIdentity = false;
                col_regionheight.MaxNumKey = 0;
            }
            col_regionunits = new ColumnDefinition("regionunits", DataType.Integer);
            {
                col_regionunits.Property = "_regionunits";
                col_regionunits.IsPrimary = false;
                col_regionunits.IsIdentity = false;
                col_regionunits.MaxNumKey = 0;
            }
            col_invertflag = new ColumnDefinition("invertflag", DataType.Integer);
            {
                col_invertflag.Property = "_invertflag";
                col_invertflag.IsPrimary = false;
                col_invertflag.IsIdentity = false;
                col_invertflag.MaxNumKey = 0;
            }
            col_rotationflag = new ColumnDefinition("rotationflag", DataType.Integer);
            {
                col_rotationflag.Property = "_rotationflag";
                col_rotationflag.IsPrimary = false;
                col_rotationflag.IsIdentity = false;
                col_rotationflag.MaxNumKey = 0;
            }
            col_flags = new ColumnDefinition("flags", DataType.Integer);
            {
                col_flags.Property = "_flags";
                col_flags.IsPrimary = false;
                col_flags.IsIdentity = false;
                col_flags.MaxNumKey = 0;
            }
            // The only index is on docviewnum, so lookups of regions by that value can use it. The
            // key column docregionnum has no index declared here.
            IndexDefinition[] indexes = new IndexDefinition[1] { 
					new IndexDefinition("docregion1", new ColumnDefinition[]{col_docviewnum}, DbSpace.Data), 
				};
            // The array size 13 must agree with the number of listed columns, and their order
            // matches Columns.All and the map delegate.
            TableDefinition table = new TableDefinition("docregion", new ColumnDefinition[13] { 
					col_docregionnum, 
					col_docregionname, 
					col_docviewnum, 
					col_seqnum, 
					col_pagenum, 
					col_xpos, 
					col_ypos, 
					col_regionwidth, 
					col_regionheight, 
					col_regionunits, 
					col_invertflag, 
					col_rotationflag, 
					col_flags}, indexes, DbSpace.Data, typeof(FenteLor.docregion), "dranerel");


            return table;
        }
    }
}
