/*
 * Holds one row of the scanqxscript table: four integer columns that link scanqueuenum and
 * contexttype to vbscriptnum and flags. It follows the same DataObject pattern as the other
 * tables: a static TableDefinition built once by initTableDef, typed column handles and name
 * constants, setters routed through the base setFieldIfDifferent, and a map action that binds each
 * field to its column.
 */
using System.IO;
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable()]
	public sealed class scanqxscript : DataObject
	{
		#region Table Schema Information
		#region Table Definition Variables
		private long _scanqueuenum;
		private long _contexttype;
		private long _vbscriptnum;
		/// <summary>
		/// Stored as a plain long; no flag values or bit meanings are defined in this class.
		/// </summary>
		private long _flags;
		#endregion

		/// <summary>
		/// Returns the table definition to use with this data object instance
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#region Table Schema
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>("scanqueuenum", _tableDef);
			public static readonly IntegerColumn CONTEXTTYPE = DatabaseColumn.Create<IntegerColumn>("contexttype", _tableDef);
			public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ SCANQUEUENUM,CONTEXTTYPE,VBSCRIPTNUM,FLAGS });
		}
		
		public static class ColumnNames
		{
			public const string SCANQUEUENUM = "scanqueuenum";
			public const string CONTEXTTYPE = "contexttype";
			public const string VBSCRIPTNUM = "vbscriptnum";
			public const string FLAGS = "flags";
		}
		#endregion
		
		#region Actual Table Data
		public long scanqueuenum
		{
			get { return _scanqueuenum; }
			set { setFieldIfDifferent<long>(ref _scanqueuenum, value, nameof(scanqueuenum)); }
		}
		
		public long contexttype
		{
			get { return _contexttype; }
			set { setFieldIfDifferent<long>(ref _contexttype, value, nameof(contexttype)); }
		}
		
		public long vbscriptnum
		{
			get { return _vbscriptnum; }
			set { setFieldIfDifferent<long>(ref _vbscriptnum, value, nameof(vbscriptnum)); }
		}
		
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
		}
		#endregion
		#endregion

		#region Table Attributes
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "scanqxscript", matching the table name literal in initTableDef.
					_tableName = typeof(scanqxscript).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Binds the four fields by reference, in the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
				objectMapper.MapColumn(ref _contexttype, Columns.CONTEXTTYPE);
				objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty; every column in initTableDef has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{ }

		#region Table Data Management
		public override bool UseNonStandardKeyGeneration => false;
		
		/// <summary>
		///	Initializes the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// scanqueuenum and contexttype are both IsPrimary and form a two-column key;
			// vbscriptnum and flags are ordinary columns.
			var _cols = new ColumnDefinition[]
			{
					new ColumnDefinition("scanqueuenum", DataType.Integer )
					{
						// Must name the backing field exactly; renaming _scanqueuenum requires
						// updating this string so the two still match.
						Property = "_scanqueuenum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("contexttype", DataType.Integer )
					{
						Property = "_contexttype",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("vbscriptnum", DataType.Integer )
					{
						Property = "_vbscriptnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("flags", DataType.Integer )
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			// scanqxscript1 covers _cols[0] alone, which is scanqueuenum, so the key's second
			// column, contexttype, is not in it; the index is placed in DbSpace.Data.
			var _idx = new IndexDefinition [] 
			{
				new IndexDefinition("scanqxscript1", new ColumnDefinition[] {_cols[0]}, DbSpace.Data)
				{
				}
			};

			// Uses the same final string argument as the other table definitions in these files.
			return new TableDefinition("scanqxscript", _cols, _idx, DbSpace.Data, typeof(scanqxscript), "dranerel");
		}
		
		#endregion

	}
}
