/*
 * Describes one row of the rmmobileapppage table as an object with five long fields: its key
 * mobileapppageid, mobilecomponentid, mobileappid, flags and seqnum. The class follows the same
 * pattern as rmmobileapp. initTableDef builds the schema when the type is initialized, Columns
 * builds typed columns from it, and InitializeColumns binds each field by reference for reading
 * and writing. Its mobileappid column has the same name as the key of rmmobileapp, but no index or
 * constraint here links the two.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	//Generated code, do not modify.
	[Serializable]
	public sealed class rmmobileapppage : DataObject
	{
		#region ColumnNames

		/// <summary>
		/// String constants that match the column names in initTableDef, one for each of the five
		/// columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string MOBILEAPPPAGEID = "mobileapppageid";
			public const string MOBILECOMPONENTID = "mobilecomponentid";
			public const string MOBILEAPPID = "mobileappid";
			public const string FLAGS = "flags";
			public const string SEQNUM = "seqnum";
		}

		#endregion

		#region Columns

		/// <summary>
		/// The column objects read _tableDef, so they rely on the outer type's static
		/// initialization having run initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MOBILEAPPPAGEID = DatabaseColumn.Create<IntegerColumn>("mobileapppageid", _tableDef);
			public static readonly IntegerColumn MOBILECOMPONENTID = DatabaseColumn.Create<IntegerColumn>("mobilecomponentid", _tableDef);
			public static readonly IntegerColumn MOBILEAPPID = DatabaseColumn.Create<IntegerColumn>("mobileappid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// Order matches defs: key first, then the component id, the app id, flags and seqnum.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MOBILEAPPPAGEID, MOBILECOMPONENTID, MOBILEAPPID, FLAGS, SEQNUM });
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Every field is a long, so a new page starts with all five values at 0, including the
		/// key.
		/// </summary>
		public rmmobileapppage()
		{
		}

		#endregion

		#region DataObject Implementation

		/// <summary>
		/// Gives the base class the shared static schema instead of building one for each instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Properties

		private	long _mobileapppageid;
		public long mobileapppageid
		{
			get { return _mobileapppageid; }
			// The text passed here is the column name and must match the name in ColumnNames.
			set { setFieldIfDifferent(ref _mobileapppageid, value, "mobileapppageid"); }
		}

		private	long _mobilecomponentid;
		public long mobilecomponentid
		{
			get { return _mobilecomponentid; }
			set { setFieldIfDifferent(ref _mobilecomponentid, value, "mobilecomponentid"); }
		}

		private	long _mobileappid;
		public long mobileappid
		{
			get { return _mobileappid; }
			// Holds a value with the same column name as rmmobileapp's key; nothing in this class
			// checks that such a row exists.
			set { setFieldIfDifferent(ref _mobileappid, value, "mobileappid"); }
		}

		private	long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		private	long _seqnum;
		public long seqnum
		{
			get { return _seqnum; }
			// seqnum is a plain integer column with no index, so nothing here keeps its values
			// unique or ordered.
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		#endregion

		#region DataMap Implementation

		/// <summary>
		/// Created once when the type is initialized; Columns depends on it being in place.
		/// </summary>
		[NonSerialized]
	    static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		/// <summary>
		/// Fills on first read from the class name, "rmmobileapppage", which is the same text
		/// passed to TableDefinition below.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmmobileapppage).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Pairs each field with its column by reference, in the same order as the definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
		    {
			    objectMapper.MapColumn(ref _mobileapppageid, Columns.MOBILEAPPPAGEID);
			    objectMapper.MapColumn(ref _mobilecomponentid, Columns.MOBILECOMPONENTID);
			    objectMapper.MapColumn(ref _mobileappid, Columns.MOBILEAPPID);
			    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
		    });
		}

	    /// <summary>
	    /// Empty because all five columns have MaxNumKey 0.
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
		/// Builds five integer column definitions and one index that points back into that array.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition [] defs = new ColumnDefinition[]
							{
							   new ColumnDefinition("mobileapppageid", DataType.Integer)
							   {
							   // Property holds the name of the backing field, and only
							   // mobileapppageid is marked primary.
							   Property="_mobileapppageid",
							   IsPrimary=true,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("mobilecomponentid", DataType.Integer)
							   {
							   Property="_mobilecomponentid",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							   new ColumnDefinition("mobileappid", DataType.Integer)
							   {
							   Property="_mobileappid",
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
							   new ColumnDefinition("seqnum", DataType.Integer)
							   {
							   Property="_seqnum",
							   IsPrimary=false,
							   IsIdentity=false,
							   MaxNumKey=0,
							   },
							};

			// The unique index covers only defs[0], so mobileapppageid alone identifies a row, and
			// other columns may repeat.
			IndexDefinition [] ixDefs = new IndexDefinition[]
							   {
								   new IndexDefinition("rmmobileapppage1", new ColumnDefinition[]
								   {
								    defs[0]
								   		 }, DbSpace.Default)
								   {
									IsUnique = true
								   },
							   };


			// Binds the definition to the table name and to typeof(rmmobileapppage), passing the
			// last argument through as given.
			return new TableDefinition("rmmobileapppage", defs, ixDefs, DbSpace.Default, typeof(rmmobileapppage), "dranerel" );
		}
		#endregion
	}
}
