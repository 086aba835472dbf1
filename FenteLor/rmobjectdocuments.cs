/*
 * Maps a row of rmobjectdocuments onto a DataObject; each row pairs an item (itemnum, itemname,
 * itemdate) with an objectid and a classid. initTableDef builds one static TableDefinition with a
 * unique index on objectdocumentid and a second index on objectid. Columns creates typed handles
 * against that definition, and InitializeColumns binds each backing field to its handle by
 * reference. Setters route changes through setFieldIfDifferent keyed by column name. No code here
 * assigns objectdocumentid, because key generation is non-standard and the column is neither an
 * identity nor counter-backed.
 */
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class rmobjectdocuments : Meldanix.Data.DataObject
    {
        private long _objectdocumentid;
        /// <summary>
        /// The date and text fields start at the FenteLor.Common.Default values; the long fields
        /// start at 0.
        /// </summary>
        private DateTime _itemdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _itemname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;
        private long _objectid;
        private long _classid;

        /// <summary>
        /// Must stay above Columns, whose static fields read _tableDef during their own
        /// initialization.
        /// </summary>
        [NonSerialized()] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// TableName fills this lazily. It is a plain static, so two first calls may each assign
        /// it, and both store the same string.
        /// </summary>
        private static string _tableName;

        public static class Columns
        {
            /// <summary>
            /// The handles take their names from ColumnNames, but initTableDef and the setters
            /// spell the same names as literals, so a rename must change all three.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OBJECTDOCUMENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTDOCUMENTID, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ITEMDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.ITEMDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn ITEMNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ITEMNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CLASSID, _tableDef);
            /// <summary>
            /// Order matches initTableDef, where OBJECTID sits at position 4 and is used by the
            /// second index.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(OBJECTDOCUMENTID, ITEMDATE, ITEMNAME, ITEMNUM, OBJECTID, CLASSID);
        }

        /// <summary>
        /// These are const, so their values are copied into any assembly that references them;
        /// callers must be rebuilt after a change.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBJECTDOCUMENTID = "objectdocumentid";
            public const string ITEMDATE = "itemdate";
            public const string ITEMNAME = "itemname";
            public const string ITEMNUM = "itemnum";
            public const string OBJECTID = "objectid";
            public const string CLASSID = "classid";
        }

        /// <summary>
        /// Returns the shared static definition rather than a per-instance copy, so altering it
        /// would affect every rmobjectdocuments object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public rmobjectdocuments()
        {
        }


        /// <summary>
        /// objectdocumentid is the key; with non-standard key generation and no identity, it must
        /// be assigned before saving.
        /// </summary>
        public long objectdocumentid
        {
            get
            {
                return _objectdocumentid;
            }
            set
            {
                setFieldIfDifferent(ref _objectdocumentid, value, "objectdocumentid");
            }
        }
        public DateTime itemdate
        {
            get
            {
                return _itemdate;
            }
            set
            {
                setFieldIfDifferent(ref _itemdate, value, "itemdate");
            }
        }
        public string itemname
        {
            get
            {
                return _itemname;
            }
            set
            {
                // The backing column is limited to 255 characters, and this setter does no length
                // check of its own.
                setFieldIfDifferent(ref _itemname, value, "itemname");
            }
        }
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        public long objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                setFieldIfDifferent(ref _objectid, value, "objectid");
            }
        }
        public long classid
        {
            get
            {
                return _classid;
            }
            set
            {
                setFieldIfDifferent(ref _classid, value, "classid");
            }
        }
        public static string TableName
        {
            get
            {
                // The first read stores typeof(rmobjectdocuments).Name, which is
                // "rmobjectdocuments", the same text initTableDef passes as the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjectdocuments).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda binds fields by ref, so values the mapper stores land in the fields
            // directly and skip setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _objectdocumentid, Columns.OBJECTDOCUMENTID);
                objectMapper.MapColumn(ref _itemdate, Columns.ITEMDATE);
                objectMapper.MapColumn(ref _itemname, Columns.ITEMNAME);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
            });

        }

        /// <summary>
        /// Empty because keys are not taken from a max-number counter for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Overrides the flag to true. With IsIdentity false and MaxNumKey 0 on every column,
        /// nothing in this class assigns objectdocumentid automatically.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Positions matter: _columns[0] is the key and _columns[4] is objectid. itemname is
        /// limited to 255 characters.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Property names each backing field as a string, for example "_itemdate" for itemdate,
            // so renaming a field means updating this text as well.
            var _columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("objectdocumentid", Meldanix.Data.DataType.Long) {Property = "_objectdocumentid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("itemdate", Meldanix.Data.DataType.DateTime) {Property = "_itemdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("itemname", Meldanix.Data.DataType.StringFixedLength, 255) {Property = "_itemname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Long) {Property = "_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Long) {Property = "_objectid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Long) {Property = "_classid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
            };
            // rmobjectdocuments2 is non-unique, so one objectid may link many documents; it speeds
            // lookups of all documents for an object.
            var _indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("rmobjectdocuments1", new[] { _columns[0] }, Meldanix.Data.DbSpace.Index) { IsUnique = true },
                new Meldanix.Data.IndexDefinition("rmobjectdocuments2", new[] { _columns[4] }, Meldanix.Data.DbSpace.Index)
            };
            // The table itself is placed in DbSpace.Data, while both indexes above go to
            // DbSpace.Index.
            return new Meldanix.Data.TableDefinition("rmobjectdocuments", _columns, _indexes, Meldanix.Data.DbSpace.Data,
                 typeof(rmobjectdocuments), "dranerel");
        }
    }
}
