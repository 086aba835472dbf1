/*
 * Maps rows of the fappdoctypes table onto an object with five long fields through the
 * Meldanix.Data DataObject base class. One static TableDefinition, built by initTableDef during
 * type initialization, describes the columns and a single index on fieldappid. The Columns
 * helpers, GetTableDefinition and the mapper all use it. Setters hand changes to the base class by
 * column name. InitializeColumns binds the raw fields by reference so the mapper can fill them.
 * Key generation is switched off: SetMaxnumKey does nothing and UseNonStandardKeyGeneration
 * returns false.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class fappdoctypes : Meldanix.Data.DataObject
    {
        #region Inner Classes
        public static class Columns
        {
            /// <summary>
            /// Each column object is built from its name and the outer type's _tableDef, so
            /// touching Columns forces that definition to be built first. initTableDef does not
            /// refer back to Columns.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FIELDAPPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GETCROSSREFS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.GETCROSSREFS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ASOFDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ASOFDATE, _tableDef);
            /// <summary>
            /// Groups the five columns in the same order as the table definition and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FIELDAPPID, ITEMTYPENUM, KEYTYPENUM, GETCROSSREFS, ASOFDATE);
        }
        #endregion
        #region Static
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must stay equal to the names passed to ColumnDefinition in
            /// initTableDef, since each Columns entry is paired with that definition by name.
            /// </summary>
            public const string FIELDAPPID = "fieldappid";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string GETCROSSREFS = "getcrossrefs";
            public const string ASOFDATE = "asofdate";
        }
        #endregion
        #region Member Variables

        long _fieldappid;
        long _itemtypenum;
        long _keytypenum;
        long _getcrossrefs;
        /// <summary>
        /// Every field here is a long and starts at 0 until the mapper or a setter fills it.
        /// </summary>
        long _asofdate;

        #endregion
        #region Public Properties

        public long fieldappid
        {
            get { return _fieldappid; }
            // Changes pass through setFieldIfDifferent together with the column name, so writes
            // are tied to their column instead of landing straight on the field.
            set { this.setFieldIfDifferent<long>(ref _fieldappid, value, ColumnNames.FIELDAPPID); }
        }
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { this.setFieldIfDifferent<long>(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }
        public long keytypenum
        {
            get { return _keytypenum; }
            set { this.setFieldIfDifferent<long>(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
        }
        public long getcrossrefs
        {
            get { return _getcrossrefs; }
            set { this.setFieldIfDifferent<long>(ref _getcrossrefs, value, ColumnNames.GETCROSSREFS); }
        }
        public long asofdate
        {
            get { return _asofdate; }
            // asofdate is stored as a long and declared as an Integer column in initTableDef, so
            // it keeps no date type here.
            set { this.setFieldIfDifferent<long>(ref _asofdate, value, ColumnNames.ASOFDATE); }
        }
        #endregion
        #region DataObject
        #region TableName

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazily caches the class name, which equals the table name literal in
                // initTableDef. A race on first use would only store the same string twice.
                return _tableName ?? (_tableName = typeof(fappdoctypes).Name);
            }
        }
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // The same static definition is returned for every instance.
            return _tableDef;
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper gets each field by ref, so loading data writes the fields directly and
            // skips the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _getcrossrefs, Columns.GETCROSSREFS);
                objectMapper.MapColumn(ref _asofdate, Columns.ASOFDATE);
            });
        }

        /// <summary>
        /// No body: no column of this table carries a nonzero MaxNumKey, so there is nothing to
        /// assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition FIELDAPPID = new Meldanix.Data.ColumnDefinition("fieldappid", Meldanix.Data.DataType.Integer);
            // Names the backing field as plain text, so a rename of _fieldappid must be copied
            // here by hand.
            FIELDAPPID.Property = "_fieldappid";
            FIELDAPPID.IsPrimary = false;
            FIELDAPPID.IsIdentity = false;
            FIELDAPPID.MaxNumKey = 0;
            ColumnDefinition ITEMTYPENUM = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            ITEMTYPENUM.Property = "_itemtypenum";
            ITEMTYPENUM.IsPrimary = false;
            ITEMTYPENUM.IsIdentity = false;
            ITEMTYPENUM.MaxNumKey = 0;
            ColumnDefinition KEYTYPENUM = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
            KEYTYPENUM.Property = "_keytypenum";
            KEYTYPENUM.IsPrimary = false;
            KEYTYPENUM.IsIdentity = false;
            KEYTYPENUM.MaxNumKey = 0;
            ColumnDefinition GETCROSSREFS = new Meldanix.Data.ColumnDefinition("getcrossrefs", Meldanix.Data.DataType.Integer);
            GETCROSSREFS.Property = "_getcrossrefs";
            GETCROSSREFS.IsPrimary = false;
            GETCROSSREFS.IsIdentity = false;
            GETCROSSREFS.MaxNumKey = 0;
            ColumnDefinition ASOFDATE = new Meldanix.Data.ColumnDefinition("asofdate", Meldanix.Data.DataType.Integer);
            ASOFDATE.Property = "_asofdate";
            ASOFDATE.IsPrimary = false;
            ASOFDATE.IsIdentity = false;
            ASOFDATE.MaxNumKey = 0;
            // The only index, declared in code as PRIMARY, covers fieldappid alone and lives in
            // DbSpace.Data. IsUnique is not set on it.
            IndexDefinition PRIMARY = new Meldanix.Data.IndexDefinition("fappdoctypes1", new Meldanix.Data.ColumnDefinition[] { FIELDAPPID }, Meldanix.Data.DbSpace.Data);
            // Column order here defines the table layout. The type argument links the definition
            // back to this class.
            return new Meldanix.Data.TableDefinition("fappdoctypes", new Meldanix.Data.ColumnDefinition[] { FIELDAPPID, ITEMTYPENUM, KEYTYPENUM, GETCROSSREFS, ASOFDATE }, new Meldanix.Data.IndexDefinition[] { PRIMARY }, DbSpace.Data, typeof(fappdoctypes), "dranerel");
        }
        #endregion
        /// <summary>
        /// Built once when the type is initialized and shared by all instances. The other static
        /// field, _tableName, has no initializer.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
