/*
 * Maps one row of the gihl7msgxproctype table onto a serializable DataObject. Each row holds five
 * integer columns: a gi proc type number, an HL7 message number, an HL7 destination number, flags
 * and msgtrigger. None of them is primary, so SetMaxnumKey does nothing. initTableDef builds the
 * static table definition once, Columns builds column objects from it, and InitializeColumns binds
 * each private field to its column by reference. Property setters pass the matching column name to
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region gihl7msgxproctype
	[Serializable()]
	public sealed class gihl7msgxproctype : DataObject
	{
		/// <summary>
		/// All five fields are long and start at 0 until the mapper loads them or a setter changes
		/// them.
		/// </summary>
		private long _giproctypenum;
		private long _hl7messagenum;
		private long _hl7destnum;
		private long _flags;
		private long _msgtrigger;
					
		/// <summary>
		/// TableName caches the type name here on first access. It equals the table name given to
		/// TableDefinition below.
		/// </summary>
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long giproctypenum
		{
			get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, "giproctypenum"); }
		}
		
		public long hl7messagenum
		{
			get { return _hl7messagenum; }
            set { setFieldIfDifferent(ref _hl7messagenum, value, "hl7messagenum"); }
		}
		
		public long hl7destnum
		{
			get { return _hl7destnum; }
            set { setFieldIfDifferent(ref _hl7destnum, value, "hl7destnum"); }
		}
		
		public long flags
		{
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public long msgtrigger
		{
			get { return _msgtrigger; }
            set { setFieldIfDifferent(ref _msgtrigger, value, "msgtrigger"); }
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(gihl7msgxproctype).Name;
				return _tableName;
			}
		}

	     protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
                        
            // Each MapColumn call ties a field to the column of the same name. Adding a column
            // means adding a field, a property, a definition, a Columns entry and a call here.
            builder.SetMapAction(objectMapper =>
                                     {
					 objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
					 objectMapper.MapColumn(ref _hl7messagenum, Columns.HL7MESSAGENUM);
					 objectMapper.MapColumn(ref _hl7destnum, Columns.HL7DESTNUM);
					 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					 objectMapper.MapColumn(ref _msgtrigger, Columns.MSGTRIGGER);
				     });          
	    }
		
		/// <summary>
		/// Empty because this table has no primary or MaxNumKey column to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

	    public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		        		{
				// The Property strings must match the private field names. All five columns are
				// non-primary, non-identity and have MaxNumKey 0.
				ColumnDefinition[] colDefs = new ColumnDefinition[]{
					new ColumnDefinition("giproctypenum",	DataType.Integer)
					{
						Property = "_giproctypenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("hl7messagenum",	DataType.Integer)
					{
						Property = "_hl7messagenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("hl7destnum",	DataType.Integer)
					{
						Property = "_hl7destnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("flags",	DataType.Integer)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("msgtrigger",	DataType.Integer)
					{
						Property = "_msgtrigger",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}					};
				// The only index, gihl7msgxproctype1, covers colDefs[0], the giproctypenum column,
				// and is not marked unique. The message, destination and trigger columns are
				// unindexed.
				IndexDefinition[] idxDefs = new IndexDefinition[]{
				new IndexDefinition("gihl7msgxproctype1", new ColumnDefinition[] {
						colDefs[0]
				}, DbSpace.DbSpace8) {
				}				};
				// The table name here, the type name cached by TableName, and the type passed
				// alongside must stay in step.
				return new TableDefinition("gihl7msgxproctype",	colDefs, idxDefs, DbSpace.DbSpace8, typeof(FenteLor.gihl7msgxproctype), "dranerel");
		}

		/// <summary>
		/// Columns reads this field, which forces this class's static initializer to run first, so
		/// initTableDef has already returned.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
        {
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>("hl7messagenum", _tableDef);
			public static readonly IntegerColumn HL7DESTNUM = DatabaseColumn.Create<IntegerColumn>("hl7destnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn MSGTRIGGER = DatabaseColumn.Create<IntegerColumn>("msgtrigger", _tableDef);
		    /// <summary>
		    /// All lists the five column objects in definition order. It must come after them,
		    /// because static fields initialize in textual order and an earlier position would
		    /// capture nulls.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { Columns.GIPROCTYPENUM, Columns.HL7MESSAGENUM, Columns.HL7DESTNUM, Columns.FLAGS, Columns.MSGTRIGGER });
		}
		
		/// <summary>
		/// Plain constant copies of the column names. They have to match initTableDef and Columns
		/// exactly.
		/// </summary>
		public static class ColumnNames
        {
			public const string GIPROCTYPENUM = "giproctypenum";
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string HL7DESTNUM = "hl7destnum";
			public const string FLAGS = "flags";
			public const string MSGTRIGGER = "msgtrigger";
		}
	}
	#endregion
}
