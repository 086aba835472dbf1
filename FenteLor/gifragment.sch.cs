/*
 * Maps one row of the gifragment table onto a serializable DataObject. Each row has an integer
 * key, a long text column and flags. Like its siblings, the class builds one static table
 * definition, exposes column objects from it in Columns, and binds fields to those columns in
 * InitializeColumns. Unlike the link tables, gifragmentnum is the primary key, and SetMaxnumKey
 * fills it from KeyGenerator when it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region gifragment
	[Serializable()]
	public sealed class gifragment : DataObject
	{
		private long _gifragmentnum;
		/// <summary>
		/// New instances start the text at the shared default from Common.Default, not at the
		/// language default.
		/// </summary>
		private string _gifragmenttext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
					
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long gifragmentnum
		{
			get { return _gifragmentnum; }
            set { setFieldIfDifferent(ref _gifragmentnum, value, "gifragmentnum"); }
		}
		
		public string gifragmenttext
		{
			get { return _gifragmenttext; }
            set { setFieldIfDifferent(ref _gifragmenttext, value, "gifragmenttext"); }
		}
		
		public long flags
		{
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(gifragment).Name;
				return _tableName;
			}
		}

	     protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
                        
            builder.SetMapAction(objectMapper =>
                                     {
					 objectMapper.MapColumn(ref _gifragmentnum, Columns.GIFRAGMENTNUM);
					 objectMapper.MapColumn(ref _gifragmenttext, Columns.GIFRAGMENTTEXT);
					 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				     });          
	    }
		
		    /// <summary>
		    /// A key of 0 counts as unset. For a new fragment with gifragmentnum 0, a key is
		    /// generated for the given data source and set through the property. A fragment that
		    /// already holds, for example, 42 keeps it. Because the check is on zero, a caller who
		    /// sets a key beforehand bypasses generation.
		    /// </summary>
		    public override void SetMaxnumKey(string dataSourceName) {
			      	if(gifragmentnum == 0) {
						gifragmentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIFragmentNum);
				}
	    	    }

	    public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		        		{
				// gifragmentnum is the only primary column and the only one with a nonzero
				// MaxNumKey. The text column is declared as a String of length 64000.
				ColumnDefinition[] colDefs = new ColumnDefinition[]{
					new ColumnDefinition("gifragmentnum",	DataType.Integer)
					{
						Property = "_gifragmentnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 756
					},
					new ColumnDefinition("gifragmenttext",	DataType.String, 64000)
					{
						Property = "_gifragmenttext",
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
					}					};
				// The one index, gifragment1, is on the primary key colDefs[0] and is marked
				// unique.
				IndexDefinition[] idxDefs = new IndexDefinition[]{
				 new IndexDefinition("gifragment1", new ColumnDefinition[] {
						colDefs[0]
				}, DbSpace.DbSpace8) {IsUnique = true}				};
				return new TableDefinition("gifragment",	colDefs, idxDefs, DbSpace.DbSpace8, typeof(FenteLor.gifragment), "dranerel");
		}

		/// <summary>
		/// Columns reads this field, which forces this class's initializer to run first.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
        {
			public static readonly IntegerColumn GIFRAGMENTNUM = DatabaseColumn.Create<IntegerColumn>("gifragmentnum", _tableDef);
			/// <summary>
			/// This column is a VarcharColumn because its definition uses DataType.String. Changing
			/// one without the other would make them disagree.
			/// </summary>
			public static readonly VarcharColumn GIFRAGMENTTEXT = DatabaseColumn.Create<VarcharColumn>("gifragmenttext", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    /// <summary>
		    /// All follows the three columns it lists, so static initialization order fills them
		    /// first.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { Columns.GIFRAGMENTNUM, Columns.GIFRAGMENTTEXT, Columns.FLAGS });
		}
		
		public static class ColumnNames
        {
			public const string GIFRAGMENTNUM = "gifragmentnum";
			public const string GIFRAGMENTTEXT = "gifragmenttext";
			public const string FLAGS = "flags";
		}
	}
	#endregion
}
