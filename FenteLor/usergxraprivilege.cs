/*
 * Maps rows of the usergxraprivilege table onto three long fields via the Meldanix.Data DataObject
 * base class. A static TableDefinition from initTableDef describes the columns and two separate
 * single-column indexes, one on usergroupnum and one on racentity. Columns and GetTableDefinition
 * both hand out that definition. Setters report changes to the base class by column name.
 * InitializeColumns binds the fields by reference for the mapper. Key generation is not used, so
 * SetMaxnumKey is empty and no column is primary.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class usergxraprivilege : Meldanix.Data.DataObject
    {
        #region Inner Classes
        public static class Columns
        {
            /// <summary>
            /// These column objects are built against the outer type's _tableDef, so the outer
            /// static initializer runs first. initTableDef does not touch Columns, so no cycle can
            /// form.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RACENTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RACENTITY, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERPRIVILEGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERPRIVILEGE, _tableDef);
            /// <summary>
            /// Gathers the three columns in the order used by the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM, RACENTITY, USERPRIVILEGE);
        }
        #endregion
        #region Static
        public static class ColumnNames
        {
            /// <summary>
            /// These names must equal the literals in initTableDef, since Columns pairs them with
            /// that definition.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            public const string RACENTITY = "racentity";
            public const string USERPRIVILEGE = "userprivilege";
        }
        #endregion
        #region Member Variables

        long _usergroupnum;
        long _racentity;
        /// <summary>
        /// All three fields are longs that start at 0.
        /// </summary>
        long _userprivilege;

        #endregion
        #region Public Properties

        public long usergroupnum
        {
            get { return _usergroupnum; }
            // Assignments pass through setFieldIfDifferent together with the column name instead
            // of writing the field directly.
            set { this.setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
        }
        public long racentity
        {
            get { return _racentity; }
            set { this.setFieldIfDifferent<long>(ref _racentity, value, ColumnNames.RACENTITY); }
        }
        public long userprivilege
        {
            get { return _userprivilege; }
            set { this.setFieldIfDifferent<long>(ref _userprivilege, value, ColumnNames.USERPRIVILEGE); }
        }
        #endregion
        #region DataObject
        #region TableName

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Set on first read from the class name, which is the same text as the table name
                // in initTableDef.
                return _tableName ?? (_tableName = typeof(usergxraprivilege).Name);
            }
        }
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Every instance returns this one static definition.
            return _tableDef;
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper receives the fields by ref, so loaded values skip the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _racentity, Columns.RACENTITY);
                objectMapper.MapColumn(ref _userprivilege, Columns.USERPRIVILEGE);
            });
        }

        /// <summary>
        /// Intentionally a no-op for this type: no column has a nonzero MaxNumKey.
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
            // Property holds the field name as text, so renaming _usergroupnum requires changing
            // this string too.
            USERGROUPNUM.Property = "_usergroupnum";
            USERGROUPNUM.IsPrimary = false;
            USERGROUPNUM.IsIdentity = false;
            USERGROUPNUM.MaxNumKey = 0;
            ColumnDefinition RACENTITY = new Meldanix.Data.ColumnDefinition("racentity", Meldanix.Data.DataType.Integer);
            RACENTITY.Property = "_racentity";
            RACENTITY.IsPrimary = false;
            RACENTITY.IsIdentity = false;
            RACENTITY.MaxNumKey = 0;
            ColumnDefinition USERPRIVILEGE = new Meldanix.Data.ColumnDefinition("userprivilege", Meldanix.Data.DataType.Integer);
            USERPRIVILEGE.Property = "_userprivilege";
            USERPRIVILEGE.IsPrimary = false;
            USERPRIVILEGE.IsIdentity = false;
            USERPRIVILEGE.MaxNumKey = 0;
            // The index declared as PRIMARY covers usergroupnum alone and is not marked unique, so
            // several rows may share a user group number.
            IndexDefinition PRIMARY = new Meldanix.Data.IndexDefinition("usergxraprivilege1", new Meldanix.Data.ColumnDefinition[] { USERGROUPNUM }, Meldanix.Data.DbSpace.Data);
            // A second, separate index on racentity serves lookups by that column alone. It is not
            // combined with usergroupnum and is not marked unique.
            IndexDefinition INDEX1 = new Meldanix.Data.IndexDefinition("usergxraprivilege2", new Meldanix.Data.ColumnDefinition[] { RACENTITY }, Meldanix.Data.DbSpace.Data);
            // Both indexes are registered in the order PRIMARY, then INDEX1, alongside the three
            // columns.
            return new Meldanix.Data.TableDefinition("usergxraprivilege", new Meldanix.Data.ColumnDefinition[] { USERGROUPNUM, RACENTITY, USERPRIVILEGE }, new Meldanix.Data.IndexDefinition[] { PRIMARY, INDEX1 }, DbSpace.Data, typeof(usergxraprivilege), "dranerel");
        }
        #endregion
        /// <summary>
        /// Static and built once when the type initializes. The definition, including both indexes,
        /// is shared by all instances.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
