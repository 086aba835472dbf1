/*
 * Describes one row of the hxcjob table as a serializable data object, together with the table's
 * schema. A row holds a job number, a process number, a package path, a submit time, flags,
 * priority and status. As in hxcfieldmappings, one static TableDefinition built by initTableDef
 * backs the Columns handles and GetTableDefinition. Properties write through setFieldIfDifferent,
 * and InitializeColumns binds the private fields to the columns by reference. The single-column
 * key hxcjobnum, unlike that class's key, is filled by SetMaxnumKey from KeyGenerator whenever it
 * is still zero.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor 
{
	// hxcjob object
	[Serializable]
	public sealed class hxcjob : DataObject 
	{
		// Data object Fields and Table defintion
		#region DataObject Fields and Table definition
		// Table metadata constants
		public static class Columns
		{
			/// <summary>
			/// Each handle reads _tableDef, which triggers the outer static initialiser first. Each
			/// string matches the ColumnNames constant and the initTableDef column of the same
			/// name.
			/// </summary>
			public static readonly IntegerColumn HXCJOBNUM = DatabaseColumn.Create<IntegerColumn>("hxcjobnum", _tableDef);
			public static readonly IntegerColumn HXCPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("hxcprocessnum", _tableDef);
			public static readonly CharColumn PACKAGEPATH = DatabaseColumn.Create<CharColumn>("packagepath", _tableDef);
			public static readonly DateTimeColumn SUBMITDATETIME = DatabaseColumn.Create<DateTimeColumn>("submitdatetime", _tableDef);
			public static readonly IntegerColumn JOBFLAGS = DatabaseColumn.Create<IntegerColumn>("jobflags", _tableDef);
			public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			/// <summary>
			/// All holds the seven handles in the order initTableDef declares them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(HXCJOBNUM, 
			HXCPROCESSNUM, 
			PACKAGEPATH, 
			SUBMITDATETIME, 
			JOBFLAGS, 
			PRIORITY, 
			STATUS);
		}
		public static class ColumnNames
		{
			public const string HXCJOBNUM = "hxcjobnum";
			public const string HXCPROCESSNUM = "hxcprocessnum";
			public const string PACKAGEPATH = "packagepath";
			public const string SUBMITDATETIME = "submitdatetime";
			public const string JOBFLAGS = "jobflags";
			public const string PRIORITY = "priority";
			public const string STATUS = "status";
		}
		// table fields
		private long _hxcjobnum;
		private long _hxcprocessnum;
		private string _packagepath = Default.ONBASE_DEFAULT_STRING;		// char(255)
		/// <summary>
		/// The date field starts at the shared default date. The numeric fields start at 0, and for
		/// _hxcjobnum that 0 is the value SetMaxnumKey treats as having no key yet.
		/// </summary>
		private DateTime _submitdatetime = Default.ONBASE_DEFAULT_DATETIME;		// datetime
		private long _jobflags;
		private long _priority;
		private long _status;

		// table indexs
        [NonSerialized]
        private static TableDefinition _tableDef = hxcjob.initTableDef();
		private static string _tableName;

		// Table metadata
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Entity Fields
		// Entity based Field Constraints
		public long hxcjobnum { get { return _hxcjobnum; } set { 
			// Setting hxcjobnum to a nonzero value before SetMaxnumKey runs stops a key from being
			// generated for this object.
			setFieldIfDifferent(ref _hxcjobnum, value, "hxcjobnum"); } } // Primary key
		public long hxcprocessnum { get { return _hxcprocessnum; } set { 
			setFieldIfDifferent(ref _hxcprocessnum, value, "hxcprocessnum"); } }
		public string packagepath { get { return _packagepath; } set { 
			setFieldIfDifferent(ref _packagepath, value, "packagepath"); } }
		public DateTime submitdatetime { get { return _submitdatetime; } set { 
			setFieldIfDifferent(ref _submitdatetime, value, "submitdatetime"); } }
		public long jobflags { get { return _jobflags; } set { 
			setFieldIfDifferent(ref _jobflags, value, "jobflags"); } }
		public long priority { get { return _priority; } set { 
			setFieldIfDifferent(ref _priority, value, "priority"); } }
		public long status { get { return _status; } set { 
			setFieldIfDifferent(ref _status, value, "status"); } }
		#endregion

        #region DataObject Metadata

        /// <summary>
        /// Gets the static Unqualified Table Name for this type.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Gives the namespace-free type name "hxcjob", the same literal passed as the
                    // table name in initTableDef.
                    _tableName = typeof(hxcjob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped by reference in column order, so the mapper writes them directly
            // and not through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hxcjobnum, Columns.HXCJOBNUM);
                objectMapper.MapColumn(ref _hxcprocessnum, Columns.HXCPROCESSNUM);
                objectMapper.MapColumn(ref _packagepath, Columns.PACKAGEPATH);
                objectMapper.MapColumn(ref _submitdatetime, Columns.SUBMITDATETIME);
                objectMapper.MapColumn(ref _jobflags, Columns.JOBFLAGS);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. A new job with hxcjobnum 0 gets a generated number,
			// while one already holding, say, 42 keeps 42. Once a number is assigned, any later
			// call leaves it unchanged.
			if (hxcjobnum == 0)
			{
				// Each call draws a fresh key from the named data source, so calling this on
				// several unsaved jobs gives each one a distinct number.
				// The assignment goes through the property setter, so the field change is recorded
				// the same way as any other set.
				hxcjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HXCJobNum);
			}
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
			// Order matters below: columns[0] is hxcjobnum and columns[6] is status, which the
			// hxcjob2 index uses.
			var columns = new ColumnDefinition[] {new ColumnDefinition("hxcjobnum", DataType.Integer)
					  , new ColumnDefinition("hxcprocessnum", DataType.Integer)
					  , new ColumnDefinition("packagepath", DataType.Char, 255)
					  , new ColumnDefinition("submitdatetime", DataType.DateTime)
					  , new ColumnDefinition("jobflags", DataType.Integer)
					  , new ColumnDefinition("priority", DataType.Integer)
					  , new ColumnDefinition("status", DataType.Integer) };
			// hxcjobnum is the only primary column and the only column with a nonzero MaxNumKey.
			// Every other column has 0, and none is an identity column.
			columns[0].Property = "_hxcjobnum"; columns[0].IsPrimary = true; columns[0].IsIdentity = false; columns[0].MaxNumKey = 1398; columns[1].Property = "_hxcprocessnum"; columns[1].IsPrimary = false; columns[1].IsIdentity = false; columns[1].MaxNumKey = 0; columns[2].Property = "_packagepath"; columns[2].IsPrimary = false; columns[2].IsIdentity = false; columns[2].MaxNumKey = 0; columns[3].Property = "_submitdatetime"; columns[3].IsPrimary = false; columns[3].IsIdentity = false; columns[3].MaxNumKey = 0; columns[4].Property = "_jobflags"; columns[4].IsPrimary = false; columns[4].IsIdentity = false; columns[4].MaxNumKey = 0; columns[5].Property = "_priority"; columns[5].IsPrimary = false; columns[5].IsIdentity = false; columns[5].MaxNumKey = 0; columns[6].Property = "_status"; columns[6].IsPrimary = false; columns[6].IsIdentity = false; columns[6].MaxNumKey = 0;
			// hxcjob1 keeps job numbers unique. hxcjob2 indexes status without uniqueness, so many
			// jobs may share a status value. Both use DbSpace.Table4K8, where hxcfieldmappings
			// uses Index4K8.
			var indexes = new IndexDefinition[] {
			new IndexDefinition("hxcjob1", new ColumnDefinition[]{columns[0],}, DbSpace.Table4K8)
				{ IsUnique = true, }
			, 
			new IndexDefinition("hxcjob2", new ColumnDefinition[]{columns[6],}, DbSpace.Table4K8)
				{ IsUnique = false, }
			};
			// The table name literal matches TableName, and the Table4K8 space matches the one
			// both indexes use.
			return new TableDefinition("hxcjob", columns, indexes, DbSpace.Table4K8, typeof(hxcjob), "dranerel");
		}
		#endregion
	}
}
