/*
 * Describes one row of the rmmobileapp table and maps it to fields of an object. The table has six
 * columns: mobileappid as the key, a name, two further ids, flags and a 32-character hash.
 * initTableDef builds the table schema once when the type is first used, and the Columns class
 * reads that schema for its typed column objects. InitializeColumns ties each private field to its
 * column, and each property setter passes its change through setFieldIfDifferent. Key generation
 * is left to the base class rather than to a per-column counter.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	//Generated code, do not modify.
	[Serializable]
	public sealed class rmmobileapp : DataObject
	{
		#region ColumnNames

		/// <summary>
		/// Plain string constants spelled the same as the column names in initTableDef, for code
		/// that takes a column name as text.
		/// </summary>
		public static class ColumnNames
		{
			public const string MOBILEAPPID = "mobileappid";
			public const string MOBILEAPPNAME = "mobileappname";
			public const string RMAPPLICATIONID = "rmapplicationid";
			public const string RMDESCRIPTIONID = "rmdescriptionid";
			public const string FLAGS = "flags";
			public const string PUBLISHEDHASH = "publishedhash";
		}

		#endregion

		#region Columns

		/// <summary>
		/// Typed column objects are created against _tableDef, so the schema from initTableDef must
		/// already exist when this class is first read.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MOBILEAPPID = DatabaseColumn.Create<IntegerColumn>("mobileappid", _tableDef);
			public static readonly CharColumn MOBILEAPPNAME = DatabaseColumn.Create<CharColumn>("mobileappname", _tableDef);
			public static readonly IntegerColumn RMAPPLICATIONID = DatabaseColumn.Create<IntegerColumn>("rmapplicationid", _tableDef);
			public static readonly IntegerColumn RMDESCRIPTIONID = DatabaseColumn.Create<IntegerColumn>("rmdescriptionid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn PUBLISHEDHASH = DatabaseColumn.Create<CharColumn>("publishedhash", _tableDef);
			/// <summary>
			/// All holds the six columns in the same order as the definitions in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MOBILEAPPID, MOBILEAPPNAME, RMAPPLICATIONID, RMDESCRIPTIONID, FLAGS, PUBLISHEDHASH });
		}

		#endregion

		#region Constructors

		/// <summary>
		/// A new object starts with every long at 0 and both strings at the shared default
		/// constant, not null.
		/// </summary>
		public rmmobileapp()
		{
		}

		#endregion

		#region DataObject Implementation

		/// <summary>
		/// Returns the one static definition, so every instance shares the same schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Properties

		private	long _mobileappid;
		/// <summary>
		/// Each setter passes the column name as text, which must match ColumnNames and the
		/// definition.
		/// </summary>
		public long mobileappid
		{
			get { return _mobileappid; }
			set { setFieldIfDifferent(ref _mobileappid, value, "mobileappid"); }
		}

		/// <summary>
		/// Both char fields start from this default constant, so an unset name or hash is never
		/// null.
		/// </summary>
		private string _mobileappname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string mobileappname
		{
			get { return _mobileappname; }
			set { setFieldIfDifferent(ref _mobileappname, value, "mobileappname"); }
		}

		private	long _rmapplicationid;
		public long rmapplicationid
		{
			get { return _rmapplicationid; }
			set { setFieldIfDifferent(ref _rmapplicationid, value, "rmapplicationid"); }
		}

		private	long _rmdescriptionid;
		public long rmdescriptionid
		{
			get { return _rmdescriptionid; }
			set { setFieldIfDifferent(ref _rmdescriptionid, value, "rmdescriptionid"); }
		}

		private	long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		private string _publishedhash = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string publishedhash
		{
			get { return _publishedhash; }
			set { setFieldIfDifferent(ref _publishedhash, value, "publishedhash"); }
		}
		#endregion

		#region DataMap Implementation

		/// <summary>
		/// Built once during type initialization by initTableDef and shared by Columns and
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized]
	    static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		/// <summary>
		/// Caches the class name, here "rmmobileapp", on first read; this equals the table name
		/// given in initTableDef only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmmobileapp).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// The map action passes each backing field by reference with its column, so the mapper
		/// reads and writes the fields directly rather than going through the setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
		    {
			    objectMapper.MapColumn(ref _mobileappid, Columns.MOBILEAPPID);
			    objectMapper.MapColumn(ref _mobileappname, Columns.MOBILEAPPNAME);
			    objectMapper.MapColumn(ref _rmapplicationid, Columns.RMAPPLICATIONID);
			    objectMapper.MapColumn(ref _rmdescriptionid, Columns.RMDESCRIPTIONID);
			    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			    objectMapper.MapColumn(ref _publishedhash, Columns.PUBLISHEDHASH);
		    });
		}

	    /// <summary>
	    /// Left empty: every column has MaxNumKey 0, so there is no per-column key counter to set.
	    /// </summary>
	    public override void SetMaxnumKey(string dataSourceName)
	    {
	    }

		//Let onbase handle key generation
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}		

		/// <summary>
		/// Lists the column definitions first, then builds the indexes from entries of that array,
		/// so the index shares the same column objects.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition [] defs = new ColumnDefinition[]
							{
							   new ColumnDefinition("mobileappid", DataType.Integer)
							   {
							   // Property names the private backing field rather than the public
							   // property, so renaming a field means changing this string too.
							   Property="_mobileappid",
							   IsPrimary=true,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("mobileappname", DataType.Char, 255L)
							   {
							   Property="_mobileappname",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("rmapplicationid", DataType.Integer)
							   {
							   Property="_rmapplicationid",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("rmdescriptionid", DataType.Integer)
							   {
							   Property="_rmdescriptionid",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("flags", DataType.Integer)
							   {
							   Property="_flags",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("publishedhash", DataType.Char, 32L)
							   {
							   Property="_publishedhash",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							};

			// The one index is unique and covers only defs[0], the mobileappid key column, so two
			// rows cannot share a key.
			IndexDefinition [] ixDefs = new IndexDefinition[]
							   {
								   new IndexDefinition("rmmobileapp1", new ColumnDefinition[]
								   {
								    defs[0]
								   		 }, DbSpace.Default)
								   {
									IsUnique = true
								   },
							   };


			// The definition carries both the table name and typeof(rmmobileapp), which ties the
			// schema to this class.
			return new TableDefinition("rmmobileapp", defs, ixDefs, DbSpace.Default, typeof(rmmobileapp), "dranerel" );
		}
		#endregion
	}
}
