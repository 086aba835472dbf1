/*
 * Maps one row of the labelxinst table onto an object with four Int64 fields. The static
 * TableDefinition is built once by initTableDef during type initialization. It declares those four
 * integer columns, makes labelnum and institution the composite primary key, and indexes that
 * pair. Columns builds typed column objects against that definition, InitializeColumns binds each
 * private field to its column object, and each property setter passes its field and column name to
 * setFieldIfDifferent.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class labelxinst : DataObject
	{
		#region Column variable declaration.

		/// <summary>
		/// Only the first declarator says private, but class members default to private, so all
		/// four fields are private.
		/// </summary>
		private Int64		_labelnum;Int64		_institution;Int64		_labelpath;Int64		_flags;
		#endregion

		#region Database table name

		private static String _tableName = null;

		#endregion

		#region AccessType Sets and Gets (public interface)

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public Int64 labelnum
		{
			get { return _labelnum; }
			set { setFieldIfDifferent(ref _labelnum, value, "labelnum"); }
		}
		public Int64 institution
		{
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, "institution"); }
		}
		public Int64 labelpath
		{
			get { return _labelpath; }
			set { setFieldIfDifferent(ref _labelpath, value, "labelpath"); }
		}
		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion // AccessType Sets and Gets (public interface)

		#region Constructors

 

		static public string TableName
		{
			get
			{
				// Built on first read and then cached; typeof(labelxinst).Name yields
				// "labelxinst", the same text initTableDef passes as the table name.
				if (_tableName == null)
				{
                    _tableName = typeof(labelxinst).Name;
				}
				return _tableName;
			}
		}

		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda is stored here, not run; MapColumn takes each field by reference, so it
			// works on this instance's own storage.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
			
			objectMapper.MapColumn(ref _labelnum, Columns.LABELNUM);
			objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
			objectMapper.MapColumn(ref _labelpath, Columns.LABELPATH);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			
			});
		}

		#region Base Method Overrides
		/// <summary>
		/// Empty override: with no identity column and MaxNumKey 0 on every column, this class
		/// itself produces no key values.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Static Definition

		internal	static TableDefinition initTableDef()
		{
			ColumnDefinition[] aColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("labelnum", DataType.Int)
				{
					Property = "_labelnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("institution", DataType.Int)
				{
					Property = "_institution",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("labelpath", DataType.Int)
				{
					Property = "_labelpath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Int)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Index columns are picked by array position, so reordering aColumns silently changes
			// this index; positions 0 and 1 are the primary key pair.
			IndexDefinition[] aIndices = new IndexDefinition[]
			{
				new IndexDefinition("labelxinst1", new ColumnDefinition[]{aColumns[0], aColumns[1]}, DbSpace.IndexSpace)
			};
			return new TableDefinition("labelxinst", aColumns, aIndices, DbSpace.RowSpace, typeof(labelxinst), "dranerel");
		}
		[NonSerialized]
		static		TableDefinition _tableDef = initTableDef();

		#endregion


		#region Helper classes to decrease Reflection calls.

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here runs labelxinst's static initializer if it has not yet run,
			/// and that initializer is what builds the definition these Create calls use.
			/// </summary>
			public static readonly IntegerColumn LABELNUM= DatabaseColumn.Create<IntegerColumn>("labelnum", _tableDef);
			public static readonly IntegerColumn INSTITUTION= DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly IntegerColumn LABELPATH= DatabaseColumn.Create<IntegerColumn>("labelpath", _tableDef);
			public static readonly IntegerColumn FLAGS= DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(LABELNUM,
			                                                              INSTITUTION,
			                                                              LABELPATH,
			                                                              FLAGS);
		}

		public static class ColumnNames
		{
			public const String LABELNUM = "labelnum";
			public const String INSTITUTION = "institution";
			public const String LABELPATH = "labelpath";
			public const String FLAGS = "flags";
		}
		#endregion
	}
}
