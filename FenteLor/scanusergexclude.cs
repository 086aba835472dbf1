/*
 * Maps rows of the scanusergexclude table, three integer columns held as long, onto a DataObject
 * instance. A static TableDefinition built once by initTableDef describes the columns and one
 * index. GetTableDefinition and the Columns helpers both read that same definition. Property
 * setters hand new values to the base class's setFieldIfDifferent, while InitializeColumns
 * registers a lambda that binds the fields by reference for the object mapper.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor 
{
	/// <summary>
	/// Generated class scanusergexclude
	/// </summary> 
	[Serializable]
	public sealed class scanusergexclude : DataObject
	{
        #region Private Members 

        private long _usergroupnum;
        private long _queuestatus;
        private long _flags;

        /// <summary>
        /// Built when the type initializes; Columns reads this field during its own static setup,
        /// so initTableDef must not touch Columns or Columns would see a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long queuestatus
        {
            get { return _queuestatus; }
            set { setFieldIfDifferent(ref _queuestatus, value, "queuestatus"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        #region Data Access
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn QUEUESTATUS = DatabaseColumn.Create<IntegerColumn>("queuestatus", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All must stay after the three columns
            /// it groups; placed above them it would receive null references.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM, QUEUESTATUS, FLAGS);
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string QUEUESTATUS = "queuestatus";
            public const string FLAGS = "flags";
        }

        private static string _tableName;

        /// <summary>
        /// Cached on first read as the class name, which here equals the "scanusergexclude" name
        /// passed in initTableDef.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(scanusergexclude).Name); } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda is stored rather than run here; MapColumn gets each field by ref so the
            // mapper can reach this instance's fields directly.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _queuestatus, Columns.QUEUESTATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
				new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("queuestatus", DataType.Integer) { Property = "_queuestatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
			};
            // One index on usergroupnum (columns[0]) with no IsUnique set; no column in this table
            // is marked primary.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("scanusergexclude1", new ColumnDefinition[] { columns[0] }, DbSpace.TableSpace),
            };

            return new TableDefinition("scanusergexclude", columns, indexes, DbSpace.TableSpace, typeof(scanusergexclude), "dranerel");
        }
    }
}
