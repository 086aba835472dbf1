/*
 * Maps rows of the fappfeaturesync table onto four long fields using the Meldanix.Data DataObject
 * base class. One static TableDefinition from initTableDef describes the columns and an index
 * spanning fieldappid, featuretype and objectnum. The Columns helpers and GetTableDefinition both
 * draw on that definition. Setters report changes by column name. InitializeColumns lets the
 * mapper fill the fields by reference. No key is generated for this type.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class fappfeaturesync : Meldanix.Data.DataObject
    {
        #region Inner Classes
        public static class Columns
        {
            /// <summary>
            /// Creating these columns reads the outer type's _tableDef, so the outer static
            /// initializer runs first. initTableDef does not use Columns, so there is no
            /// initialization cycle.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FIELDAPPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FEATURETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FEATURETYPE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SYNCFREQUENCY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SYNCFREQUENCY, _tableDef);
            /// <summary>
            /// Collects the four columns in the order used by the table definition and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FIELDAPPID, FEATURETYPE, OBJECTNUM, SYNCFREQUENCY);
        }
        #endregion
        #region Static
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must equal the matching literal in initTableDef, because Columns
            /// resolves its columns with these names against that definition.
            /// </summary>
            public const string FIELDAPPID = "fieldappid";
            public const string FEATURETYPE = "featuretype";
            public const string OBJECTNUM = "objectnum";
            public const string SYNCFREQUENCY = "syncfrequency";
        }
        #endregion
        #region Member Variables

        long _fieldappid;
        long _featuretype;
        long _objectnum;
        /// <summary>
        /// All four fields are longs that default to 0.
        /// </summary>
        long _syncfrequency;

        #endregion
        #region Public Properties

        public long fieldappid
        {
            get { return _fieldappid; }
            // Assignments go through the base class's setFieldIfDifferent with the column name
            // rather than straight to the field.
            set { this.setFieldIfDifferent<long>(ref _fieldappid, value, ColumnNames.FIELDAPPID); }
        }
        public long featuretype
        {
            get { return _featuretype; }
            set { this.setFieldIfDifferent<long>(ref _featuretype, value, ColumnNames.FEATURETYPE); }
        }
        public long objectnum
        {
            get { return _objectnum; }
            set { this.setFieldIfDifferent<long>(ref _objectnum, value, ColumnNames.OBJECTNUM); }
        }
        public long syncfrequency
        {
            get { return _syncfrequency; }
            set { this.setFieldIfDifferent<long>(ref _syncfrequency, value, ColumnNames.SYNCFREQUENCY); }
        }
        #endregion
        #region DataObject
        #region TableName

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled on first read from the type name, which matches the table name string in
                // initTableDef.
                return _tableName ?? (_tableName = typeof(fappfeaturesync).Name);
            }
        }
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Hands back the single static definition shared by all instances.
            return _tableDef;
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // By-ref mapping lets loaded values land in the private fields without passing through
            // the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
                objectMapper.MapColumn(ref _featuretype, Columns.FEATURETYPE);
                objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
                objectMapper.MapColumn(ref _syncfrequency, Columns.SYNCFREQUENCY);
            });
        }

        /// <summary>
        /// Empty, since no column here has a nonzero MaxNumKey.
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
            // The Property text must match the field name exactly, because a rename does not
            // change the string.
            FIELDAPPID.Property = "_fieldappid";
            FIELDAPPID.IsPrimary = false;
            FIELDAPPID.IsIdentity = false;
            FIELDAPPID.MaxNumKey = 0;
            ColumnDefinition FEATURETYPE = new Meldanix.Data.ColumnDefinition("featuretype", Meldanix.Data.DataType.Integer);
            FEATURETYPE.Property = "_featuretype";
            FEATURETYPE.IsPrimary = false;
            FEATURETYPE.IsIdentity = false;
            FEATURETYPE.MaxNumKey = 0;
            ColumnDefinition OBJECTNUM = new Meldanix.Data.ColumnDefinition("objectnum", Meldanix.Data.DataType.Integer);
            OBJECTNUM.Property = "_objectnum";
            OBJECTNUM.IsPrimary = false;
            OBJECTNUM.IsIdentity = false;
            OBJECTNUM.MaxNumKey = 0;
            ColumnDefinition SYNCFREQUENCY = new Meldanix.Data.ColumnDefinition("syncfrequency", Meldanix.Data.DataType.Integer);
            SYNCFREQUENCY.Property = "_syncfrequency";
            SYNCFREQUENCY.IsPrimary = false;
            SYNCFREQUENCY.IsIdentity = false;
            SYNCFREQUENCY.MaxNumKey = 0;
            // The three-column index covers fieldappid, featuretype and objectnum, so one row per
            // such triple is what the index addresses. syncfrequency is outside it, and IsUnique
            // is not set.
            IndexDefinition PRIMARY = new Meldanix.Data.IndexDefinition("fappfeaturesync1", new Meldanix.Data.ColumnDefinition[] { FIELDAPPID, FEATURETYPE, OBJECTNUM }, Meldanix.Data.DbSpace.Data);
            // The column order here sets the table layout and matches Columns.All.
            return new Meldanix.Data.TableDefinition("fappfeaturesync", new Meldanix.Data.ColumnDefinition[] { FIELDAPPID, FEATURETYPE, OBJECTNUM, SYNCFREQUENCY }, new Meldanix.Data.IndexDefinition[] { PRIMARY }, DbSpace.Data, typeof(fappfeaturesync), "dranerel");
        }
        #endregion
        /// <summary>
        /// Static and built once per type. All instances and the Columns helpers share this object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
