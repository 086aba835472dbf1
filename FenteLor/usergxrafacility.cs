/*
 * Maps rows of the usergxrafacility table onto three long fields through the Meldanix.Data
 * DataObject base class. A static TableDefinition from initTableDef describes the columns and one
 * index over usergroupnum and rafacilitynum. The Columns helpers and GetTableDefinition share that
 * definition. Setters report changes by column name to the base class. InitializeColumns lets the
 * mapper fill the fields by reference. This type generates no keys.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class usergxrafacility : Meldanix.Data.DataObject
    {
        #region Inner Classes
        public static class Columns
        {
            /// <summary>
            /// Creating each column reads the outer _tableDef, so the outer type is initialized
            /// before Columns can be used. initTableDef never refers to Columns.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RAFACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RAFACILITYNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Lists the three columns in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM, RAFACILITYNUM, FLAGS);
        }
        #endregion
        #region Static
        public static class ColumnNames
        {
            /// <summary>
            /// Must stay equal to the names passed to ColumnDefinition in initTableDef, because
            /// Columns pairs each name with that definition.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            public const string RAFACILITYNUM = "rafacilitynum";
            public const string FLAGS = "flags";
        }
        #endregion
        #region Member Variables

        long _usergroupnum;
        long _rafacilitynum;
        /// <summary>
        /// flags is a plain long like the other two fields and starts at 0. Nothing here reads
        /// individual bits of it.
        /// </summary>
        long _flags;

        #endregion
        #region Public Properties

        public long usergroupnum
        {
            get { return _usergroupnum; }
            // Writes go through setFieldIfDifferent with the column name rather than straight to
            // _usergroupnum.
            set { this.setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
        }
        public long rafacilitynum
        {
            get { return _rafacilitynum; }
            set { this.setFieldIfDifferent<long>(ref _rafacilitynum, value, ColumnNames.RAFACILITYNUM); }
        }
        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS); }
        }
        #endregion
        #region DataObject
        #region TableName

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Cached on first use from the type name, which equals the table name literal in
                // initTableDef.
                return _tableName ?? (_tableName = typeof(usergxrafacility).Name);
            }
        }
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // The static definition is returned for every instance.
            return _tableDef;
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // By-ref mapping means loaded values reach the fields without passing through the
            // setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _rafacilitynum, Columns.RAFACILITYNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty, since every column has MaxNumKey 0 and none is primary.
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
            ColumnDefinition USERGROUPNUM = new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.Integer);
            // Holds the backing field's name as a string, so a rename of the field must be
            // mirrored here by hand.
            USERGROUPNUM.Property = "_usergroupnum";
            USERGROUPNUM.IsPrimary = false;
            USERGROUPNUM.IsIdentity = false;
            USERGROUPNUM.MaxNumKey = 0;
            ColumnDefinition RAFACILITYNUM = new Meldanix.Data.ColumnDefinition("rafacilitynum", Meldanix.Data.DataType.Integer);
            RAFACILITYNUM.Property = "_rafacilitynum";
            RAFACILITYNUM.IsPrimary = false;
            RAFACILITYNUM.IsIdentity = false;
            RAFACILITYNUM.MaxNumKey = 0;
            ColumnDefinition FLAGS = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            FLAGS.Property = "_flags";
            FLAGS.IsPrimary = false;
            FLAGS.IsIdentity = false;
            FLAGS.MaxNumKey = 0;
            // The index variable named PRIMARY spans usergroupnum and rafacilitynum together, with
            // flags left out. IsUnique is not set.
            IndexDefinition PRIMARY = new Meldanix.Data.IndexDefinition("usergxrafacility1", new Meldanix.Data.ColumnDefinition[] { USERGROUPNUM, RAFACILITYNUM }, Meldanix.Data.DbSpace.Data);
            // Column order here defines the table layout, and the type argument ties the
            // definition to this class.
            return new Meldanix.Data.TableDefinition("usergxrafacility", new Meldanix.Data.ColumnDefinition[] { USERGROUPNUM, RAFACILITYNUM, FLAGS }, new Meldanix.Data.IndexDefinition[] { PRIMARY }, DbSpace.Data, typeof(usergxrafacility), "dranerel");
        }
        #endregion
        /// <summary>
        /// Built once per type during static initialization and shared by all instances.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
