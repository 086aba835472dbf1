/*
 * Maps rows of the fhirdocrefxdocref table to instances of a DataObject subclass; each row has
 * four integer columns that link a source fhirdocrefnum to a target one, with a relation type and
 * flags. One static TableDefinition, built by initTableDef, is shared by GetTableDefinition and by
 * the Columns objects. InitializeColumns binds each private field to its column so the mapper can
 * read and write rows. No column is primary and SetMaxnumKey does nothing, so callers must supply
 * both link numbers themselves.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region fhirdocrefxdocref
	/// <summary>
	/// Represents a record in the fhirdocrefxdocref data file.
	/// </summary>
	[Serializable]
	public sealed class fhirdocrefxdocref: DataObject
	{
		#region Protected Methods

		/// <summary>
		/// Returns the shared static definition instead of building one, so every instance reports
		/// the same columns and indexes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Class Members

		/// <summary>
		/// Each column object is created against _tableDef; the first read of one of these fields
		/// runs the outer class's static initializer, so the definition exists before any column is
		/// built.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SOURCEFHIRDOCREFNUM = DatabaseColumn.Create<IntegerColumn>("sourcefhirdocrefnum", _tableDef);
			public static readonly IntegerColumn TARGETFHIRDOCREFNUM = DatabaseColumn.Create<IntegerColumn>("targetfhirdocrefnum", _tableDef);
			public static readonly IntegerColumn FHIRDOCREFRELTYPE = DatabaseColumn.Create<IntegerColumn>("fhirdocrefreltype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the four columns in the same order as InitializeColumns maps them and
			/// initTableDef defines them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				SOURCEFHIRDOCREFNUM,
				TARGETFHIRDOCREFNUM,
				FHIRDOCREFRELTYPE,
				FLAGS
				);
		}

		public static class ColumnNames
		{
			public const String SOURCEFHIRDOCREFNUM = "sourcefhirdocrefnum";
			public const String TARGETFHIRDOCREFNUM = "targetfhirdocrefnum";
			public const String FHIRDOCREFRELTYPE = "fhirdocrefreltype";
			public const String FLAGS = "flags";
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Each setter passes the backing field by reference, the new value and the column name to
		/// setFieldIfDifferent instead of assigning directly.
		/// </summary>
		public Int64 sourcefhirdocrefnum
		{
			get { return _sourcefhirdocrefnum; }
			set { setFieldIfDifferent(ref _sourcefhirdocrefnum, value, "sourcefhirdocrefnum"); }
		}

		public Int64 targetfhirdocrefnum
		{
			get { return _targetfhirdocrefnum; }
			set { setFieldIfDifferent(ref _targetfhirdocrefnum, value, "targetfhirdocrefnum"); }
		}

		public Int64 fhirdocrefreltype
		{
			get { return _fhirdocrefreltype; }
			set { setFieldIfDifferent(ref _fhirdocrefreltype, value, "fhirdocrefreltype"); }
		}

		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// On first read this caches typeof(fhirdocrefxdocref).Name, which equals the table name
		/// passed to TableDefinition in initTableDef.
		/// </summary>
		public static String TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fhirdocrefxdocref).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Protected Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by reference, so the mapper fills or reads them directly without
			// going through the property setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _sourcefhirdocrefnum, Columns.SOURCEFHIRDOCREFNUM);
				objectMapper.MapColumn(ref _targetfhirdocrefnum, Columns.TARGETFHIRDOCREFNUM);
				objectMapper.MapColumn(ref _fhirdocrefreltype, Columns.FHIRDOCREFRELTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty because no column sets IsPrimary or has a MaxNumKey other than 0.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			//this table does not use maxnum keys
		}

		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Internal Class Members

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] dfn = new ColumnDefinition[]
			{
				new ColumnDefinition("sourcefhirdocrefnum", DataType.Integer ) { Property = "_sourcefhirdocrefnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 1
				new ColumnDefinition("targetfhirdocrefnum", DataType.Integer ) { Property = "_targetfhirdocrefnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 2
				new ColumnDefinition("fhirdocrefreltype", DataType.Integer ) { Property = "_fhirdocrefreltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 3
				new ColumnDefinition("flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 4
			};

			// The same two columns are indexed in both orders, so a lookup can start from either
			// the source or the target number; neither index sets IsUnique.
			IndexDefinition[] idx = new IndexDefinition[]
			{
				new IndexDefinition("fhirdocrefxdocref1", new ColumnDefinition[] { dfn[0], dfn[1], }, DbSpace.Dranerel),
				new IndexDefinition("fhirdocrefxdocref2", new ColumnDefinition[] { dfn[1], dfn[0], }, DbSpace.Dranerel),
			};

			return new TableDefinition("fhirdocrefxdocref", dfn, idx, DbSpace.Dranerel, typeof(fhirdocrefxdocref), @"dranerel");
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="fhirdocrefxdocref"/> class.
		/// </summary>
		public fhirdocrefxdocref()
		{
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Built once for the type and shared by every instance.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private Int64 _sourcefhirdocrefnum;
		private Int64 _targetfhirdocrefnum;
		private Int64 _fhirdocrefreltype;
		private Int64 _flags;

		private static String _tableName;

		#endregion
	}
	#endregion
}
