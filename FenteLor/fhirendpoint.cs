/*
 * Maps rows of the fhirendpoint table to instances of a DataObject subclass; each row holds an
 * integer key, a name of up to 100 characters, a path extension of up to 20 characters, and flags.
 * The static TableDefinition from initTableDef backs both GetTableDefinition and the Columns
 * objects, and InitializeColumns binds each private field to its column. Before a new row is
 * stored, SetMaxnumKey replaces a zero fhirendpointnum with a key from KeyGenerator. The name and
 * the path extension each carry a unique index, so no two endpoints may share either one.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region fhirendpoint
	/// <summary>
	/// Represents a record in the fhirendpoint data file.
	/// </summary>
	[Serializable]
	public sealed class fhirendpoint: DataObject
	{
		#region Protected Methods

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Class Members

		public static class Columns
		{
			/// <summary>
			/// Created against _tableDef, which the outer class's static initializer builds before
			/// any of these fields can be read.
			/// </summary>
			public static readonly IntegerColumn FHIRENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("fhirendpointnum", _tableDef);
			public static readonly CharColumn FHIRENDPOINTNAME = DatabaseColumn.Create<CharColumn>("fhirendpointname", _tableDef);
			public static readonly CharColumn FHIRENDPOINTPATHEXT = DatabaseColumn.Create<CharColumn>("fhirendpointpathext", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				FHIRENDPOINTNUM,
				FHIRENDPOINTNAME,
				FHIRENDPOINTPATHEXT,
				FLAGS
				);
		}

		public static class ColumnNames
		{
			public const String FHIRENDPOINTNUM = "fhirendpointnum";
			public const String FHIRENDPOINTNAME = "fhirendpointname";
			public const String FHIRENDPOINTPATHEXT = "fhirendpointpathext";
			public const String FLAGS = "flags";
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Primary key; a value of 0 means no key has been assigned yet, which is the case
		/// SetMaxnumKey tests for.
		/// </summary>
		public Int64 fhirendpointnum
		{
			get { return _fhirendpointnum; }
			set { setFieldIfDifferent(ref _fhirendpointnum, value, "fhirendpointnum"); }
		}

		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, and initTableDef limits
		/// the column to 100 characters.
		/// </summary>
		public String fhirendpointname
		{
			get { return _fhirendpointname; }
			set { setFieldIfDifferent(ref _fhirendpointname, value, "fhirendpointname"); }
		}

		/// <summary>
		/// Also starts at the shared default string, and initTableDef limits the column to 20
		/// characters.
		/// </summary>
		public String fhirendpointpathext
		{
			get { return _fhirendpointpathext; }
			set { setFieldIfDifferent(ref _fhirendpointpathext, value, "fhirendpointpathext"); }
		}

		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Caches typeof(fhirendpoint).Name on first read; this matches the table name given in
		/// initTableDef.
		/// </summary>
		public static String TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fhirendpoint).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Protected Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by reference, so loading a row writes them directly and skips the
			// setFieldIfDifferent path that the properties use.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fhirendpointnum, Columns.FHIRENDPOINTNUM);
				objectMapper.MapColumn(ref _fhirendpointname, Columns.FHIRENDPOINTNAME);
				objectMapper.MapColumn(ref _fhirendpointpathext, Columns.FHIRENDPOINTPATHEXT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Only a key of 0 is replaced, so a nonzero fhirendpointnum set by the caller is kept; the
		/// generated value is assigned through the property setter, not the raw field.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if (this.fhirendpointnum == 0)
			{
				this.fhirendpointnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIREndpointNum);
			}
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
				new ColumnDefinition("fhirendpointnum", DataType.Integer ) { Property = "_fhirendpointnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1355},//data member 1
				new ColumnDefinition("fhirendpointname", DataType.Char,100 ) { Property = "_fhirendpointname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 2
				new ColumnDefinition("fhirendpointpathext", DataType.Char,20 ) { Property = "_fhirendpointpathext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 3
				new ColumnDefinition("flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 4
			};

			// All three indexes are unique, so the key, the name and the path extension each
			// identify at most one row.
			IndexDefinition[] idx = new IndexDefinition[]
			{
				new IndexDefinition("fhirendpoint1", new ColumnDefinition[] { dfn[0], }, DbSpace.HsSmall) { IsUnique=true },
				new IndexDefinition("fhirendpoint2", new ColumnDefinition[] { dfn[1], }, DbSpace.HsSmall) { IsUnique=true },
				new IndexDefinition("fhirendpoint3", new ColumnDefinition[] { dfn[2], }, DbSpace.HsSmall) { IsUnique=true },
			};

			return new TableDefinition("fhirendpoint", dfn, idx, DbSpace.HsSmall, typeof(fhirendpoint), @"dranerel");
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="fhirendpoint"/> class.
		/// </summary>
		public fhirendpoint()
		{
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Built once by initTableDef and shared by every instance and by the Columns objects.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private Int64 _fhirendpointnum;
		private String _fhirendpointname = Common.Default.ONBASE_DEFAULT_STRING;
		private String _fhirendpointpathext = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _flags;

		private static String _tableName;

		#endregion
	}
	#endregion
}
