using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Generated code to encapsulate a row of the [x12n835iea] table in the
	/// FenteLor table dictionary.
	/// </summary>
	/// <remarks>
	/// meldanix.cs.template
	///
	/// This file is used as a base for generating source code.  Any unrecognized tags will be removed when code is generated.
	///
	/// Recognized Values:
	///		TableName - 'x12n835iea'
	///		NameSpace - 'FenteLor'
	///		MainDBObject - 'true'
	///		ClassName - 'x12n835iea'
	///		Everything between and including - &ltMeldanix TAG='Class_TableDef_Start'&gt;
	///											and - &ltMeldanix TAG='Class_TableDef_Start'&gt;
	///											is replaced with the TableDefinition serialized
	/// </remarks>
	[Serializable]
	public sealed class x12n835iea : DataObject
	{
		#region --- Public Fields ---

		public string iea02ctrlnumber
		{
			get { return _iea02ctrlnumber; }
			set { setFieldIfDifferent(ref _iea02ctrlnumber, value, nameof(iea02ctrlnumber)); }
		}

		public long iea01groupcount
		{
			get { return _iea01groupcount; }
			set { setFieldIfDifferent(ref _iea01groupcount, value, nameof(iea01groupcount)); }
		}

		public long isa835num
		{
			get { return _isa835num; }
			set { setFieldIfDifferent(ref _isa835num, value, nameof(isa835num)); }
		}

		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
		}

		public long iea835num
		{
			get { return _iea835num; }
			set { setFieldIfDifferent(ref _iea835num, value, nameof(iea835num)); }
		}

		public static string TableName
		{
			get
			{
				if (null == _tableName)
				{
					_tableName = typeof(x12n835iea).Name;
				}
				return _tableName;
			}
		}
		#endregion --- Public Fields ---

		#region --- Protected Methods ---

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Used By object serialization code to add in all of the DataObjects fields
		/// </summary>
		/// <param name="builder">Used to build up the necessary fields for object serialization</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{

				objectMapper.MapColumn(ref _iea835num, Columns.IEA835NUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _isa835num, Columns.ISA835NUM);
				objectMapper.MapColumn(ref _iea01groupcount, Columns.IEA01GROUPCOUNT);
				objectMapper.MapColumn(ref _iea02ctrlnumber, Columns.IEA02CTRLNUMBER);
			});
		}

		/// <summary>
		/// Sets the value of _x12n835iea using KeyGenerator that the row will be inserted into
		///	using KeyGenerator object. Used primary in DX import.
		/// </summary>
		/// <param name="dataSourceName">Database connection name</param>
		/// <see cref="KeyGenerator"/>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means the row has none yet, so a key is drawn from the IEA835Num counter
			// for this data source; a row that already holds a nonzero key keeps it, so calling
			// this twice draws only once.
			if (iea835num == 0)
			{
				iea835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IEA835Num);
			}
		}
		
		public override bool UseNonStandardKeyGeneration => false;

		#endregion --- Protected Methods ---

		#region --- Internal Methods and Constructors ---

		/// <summary>
		/// The index definitions below point at entries of the columns array by position, so
		/// reordering or inserting columns changes which column each index covers. This method must
		/// not touch Columns, because Columns itself reads _tableDef and would get null while it is
		/// still being built.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[]
				{
 					new ColumnDefinition("iea835num", DataType.Integer)
 					{
 						// Property names the private backing field, not the public property, and
 						// must match a field declared in this class.
 						Property = "_iea835num",
 						IsPrimary = true,
 						IsIdentity = false,
 						MaxNumKey = 1000
 					},
 					new ColumnDefinition("batchnum", DataType.Integer)
 					{
 						Property = "_batchnum",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("isa835num", DataType.Integer)
 					{
 						Property = "_isa835num",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("iea01groupcount", DataType.Integer)
 					{
 						Property = "_iea01groupcount",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					},
 					new ColumnDefinition("iea02ctrlnumber", DataType.NChar, 9)
 					{
 						Property = "_iea02ctrlnumber",
 						IsPrimary = false,
 						IsIdentity = false,
 						MaxNumKey = 0
 					}
				};

			// Index 1 is unique on the primary key iea835num (columns[0]); index 2 covers
			// isa835num (columns[2]) and index 3 covers batchnum (columns[1]), so the index
			// numbering does not follow column order.
			var indexes = new IndexDefinition[]
				{
					new IndexDefinition("x12n835iea1",
						new ColumnDefinition[]
						{
							columns[0],
						}, DbSpace.Default)
					{
						// Uniqueness is enforced only on the primary key; the same isa835num or
						// batchnum may appear on many rows.
						IsUnique = true
					},
					new IndexDefinition("x12n835iea2",
						new ColumnDefinition[]
						{
							columns[2],
						}, DbSpace.Default),
					new IndexDefinition("x12n835iea3",
						new ColumnDefinition[]
						{
							columns[1],
						}, DbSpace.Default),
				};

			return new TableDefinition("x12n835iea", columns, indexes, DbSpace.Default,
				typeof(x12n835iea), "dranerel");
		}

		#endregion --- Internal Methods and Constructors ---

		#region --- Private Fields --------

		/// <summary>
		/// Starts at the shared default string rather than null, so a new row has a defined value
		/// before anything is assigned.
		/// </summary>
		private string _iea02ctrlnumber = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion --- Private Fields --------

		#region --- Public constructors ---
		public x12n835iea()
		{

		}
		#endregion --- Public constructors ---
		#region --- Definition classes ---
		/// <summary>
		/// Each column object is bound to _tableDef, which the outer class's static initializer
		/// builds before any of these fields can be read.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn IEA835NUM = DatabaseColumn.Create<IntegerColumn>("iea835num", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn ISA835NUM = DatabaseColumn.Create<IntegerColumn>("isa835num", _tableDef);
			public static readonly IntegerColumn IEA01GROUPCOUNT = DatabaseColumn.Create<IntegerColumn>("iea01groupcount", _tableDef);
			public static readonly CharColumn IEA02CTRLNUMBER = DatabaseColumn.Create<CharColumn>("iea02ctrlnumber", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IEA835NUM, BATCHNUM, ISA835NUM, IEA01GROUPCOUNT, IEA02CTRLNUMBER });
		}
		public static class ColumnNames
		{
			public const string IEA835NUM = "iea835num";
			public const string BATCHNUM = "batchnum";
			public const string ISA835NUM = "isa835num";
			public const string IEA01GROUPCOUNT = "iea01groupcount";
			public const string IEA02CTRLNUMBER = "iea02ctrlnumber";
		}
		#endregion --- Definition classes ---
		/// <summary>
		/// Kept out of serialized state; every process rebuilds the same definition from
		/// initTableDef.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

#pragma warning disable 1591
		private long _iea835num;
		private long _batchnum;
		private long _isa835num;
		private long _iea01groupcount;
		private static string _tableName;
#pragma warning restore 1591
	}
}
