/*
 * Maps one row of the fcmclosesection table to an object, following the same pattern as
 * fcmcloseevent. It has nine private fields, properties that route writes through
 * setFieldIfDifferent, a map action binding each field to its typed column, and a static
 * definition built once by initTableDef. Each row carries a fccloseeventnum value, named like the
 * event table's key, next to seqnum, though nothing declared here ties the two tables together.
 * SetMaxnumKey assigns fcsectionnum from KeyGenerator while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	/// <summary>
	/// Summary description for fcmclosesection. 
	/// This object was auto-generated, and manual editing is discouraged.
	/// </summary>
	[Serializable()]
	public sealed class fcmclosesection : DataObject
	{
		#region Constructor
		public fcmclosesection() :
			base() {}
		#endregion
		#region Column Definitions
		/// <summary>
		/// Typed column handles created against _tableDef, so first use triggers the outer class's
		/// static initialization. All lists the nine columns in the same order as initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FCSECTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcsectionnum", _tableDef); 
			public static readonly IntegerColumn FCCLOSEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fccloseeventnum", _tableDef); 
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef); 
			public static readonly CharColumn FCSECTIONNAME = DatabaseColumn.Create<CharColumn>("fcsectionname", _tableDef); 
			public static readonly IntegerColumn FCSECTIONTEMPLNUM = DatabaseColumn.Create<IntegerColumn>("fcsectiontemplnum", _tableDef); 
			public static readonly IntegerColumn FCOPERATIONALITEMS = DatabaseColumn.Create<IntegerColumn>("fcoperationalitems", _tableDef); 
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef); 
			public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef); 
			public static readonly IntegerColumn FCPARENTNUM = DatabaseColumn.Create<IntegerColumn>("fcparentnum", _tableDef); 
			public static readonly AllColumns All = DatabaseColumn.Create
				(new DatabaseColumn[] {FCSECTIONNUM, 
				FCCLOSEEVENTNUM, 
				SEQNUM, 
				FCSECTIONNAME, 
				FCSECTIONTEMPLNUM, 
				FCOPERATIONALITEMS, 
				FLAGS, 
				FCCOMPANYNUM, 
				FCPARENTNUM}); 
		}
		/// <summary>
		/// Constant copies of the column names for places that need compile-time strings. Each one
		/// is the same text as the matching column name in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string FCSECTIONNUM = "fcsectionnum";
			public const string FCCLOSEEVENTNUM = "fccloseeventnum";
			public const string SEQNUM = "seqnum";
			public const string FCSECTIONNAME = "fcsectionname";
			public const string FCSECTIONTEMPLNUM = "fcsectiontemplnum";
			public const string FCOPERATIONALITEMS = "fcoperationalitems";
			public const string FLAGS = "flags";
			public const string FCCOMPANYNUM = "fccompanynum";
			public const string FCPARENTNUM = "fcparentnum";
		}
		#endregion
		#region Variable Declaration
		private long _fcsectionnum;
		private long _fccloseeventnum;
		private long _seqnum;
		/// <summary>
		/// Only the string field gets a shared default from FenteLor.Common.Default. The long
		/// fields start at 0, which SetMaxnumKey reads as no key for _fcsectionnum.
		/// </summary>
		private string _fcsectionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcsectiontemplnum;
		private long _fcoperationalitems;
		private long _flags;
		private long _fccompanynum;
		private long _fcparentnum;
		#endregion
		#region Properties
		/// <summary>
		/// Every instance returns the same static definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() =>  _tableDef;
		public long fcsectionnum { 
			get  
			{
				return _fcsectionnum;
			}
			set  
			{ 
				// The field is passed by reference, with the value and the column name, to
				// setFieldIfDifferent instead of being assigned here.
				setFieldIfDifferent(ref _fcsectionnum, value, "fcsectionnum");
			}
		}
		public long fccloseeventnum { 
			get  
			{
				return _fccloseeventnum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fccloseeventnum, value, "fccloseeventnum");
			}
		}
		public long seqnum { 
			get  
			{
				return _seqnum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
		public string fcsectionname { 
			get  
			{
				return _fcsectionname;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcsectionname, value, "fcsectionname");
			}
		}
		public long fcsectiontemplnum { 
			get  
			{
				return _fcsectiontemplnum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcsectiontemplnum, value, "fcsectiontemplnum");
			}
		}
		public long fcoperationalitems { 
			get  
			{
				return _fcoperationalitems;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcoperationalitems, value, "fcoperationalitems");
			}
		}
		public long flags { 
			get  
			{
				return _flags;
			}
			set  
			{ 
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		public long fccompanynum { 
			get  
			{
				return _fccompanynum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fccompanynum, value, "fccompanynum");
			}
		}
		public long fcparentnum { 
			get  
			{
				return _fcparentnum;
			}
			set  
			{ 
				setFieldIfDifferent(ref _fcparentnum, value, "fcparentnum");
			}
		}
		/// <summary>
		/// Lazily caches the type name "fcmclosesection", which is the same text as the table name
		/// passed in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				return _tableName ?? (_tableName = typeof(fcmclosesection).Name);
			}
		}
		/// <summary>
		/// initTableDef uses only literals, not Columns; Columns reads this field, so a reference
		/// back to Columns would see it still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion
		#region Serialization Methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each of the nine fields once, by reference, to its typed column.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _fcsectionnum, Columns.FCSECTIONNUM);
				objectMapper.MapColumn(ref _fccloseeventnum, Columns.FCCLOSEEVENTNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _fcsectionname, Columns.FCSECTIONNAME);
				objectMapper.MapColumn(ref _fcsectiontemplnum, Columns.FCSECTIONTEMPLNUM);
				objectMapper.MapColumn(ref _fcoperationalitems, Columns.FCOPERATIONALITEMS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _fccompanynum, Columns.FCCOMPANYNUM);
				objectMapper.MapColumn(ref _fcparentnum, Columns.FCPARENTNUM);
			});
		}
		#endregion
		#region Unique Methods
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero fcsectionnum is kept, so a key set by the caller survives and repeated
			// calls draw no new number. A zero key is replaced through the property setter.
			if (fcsectionnum == 0)
			{
				fcsectionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCSectionNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;
		#endregion
		#region TableDefBuilder
		/// <summary>
		/// Property names each backing field as unchecked text. Only fcsectionnum is primary and
		/// has a nonzero MaxNumKey, and fcsectionname is CHAR with length 255.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnDefinitions = new[]
			{
			new ColumnDefinition("fcsectionnum", DataType.INTEGER){Property = "_fcsectionnum", IsPrimary = true, IsIdentity = false, 
			                     MaxNumKey = 563},
			new ColumnDefinition("fccloseeventnum", DataType.INTEGER){Property = "_fccloseeventnum", IsPrimary = false, 
			                     IsIdentity = false, MaxNumKey = 0},
			new ColumnDefinition("seqnum", DataType.INTEGER){Property = "_seqnum", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fcsectionname", DataType.CHAR, 255L){Property = "_fcsectionname", IsPrimary = false, 
			                     IsIdentity = false, MaxNumKey = 0},
			new ColumnDefinition("fcsectiontemplnum", DataType.INTEGER){Property = "_fcsectiontemplnum", IsPrimary = false, 
			                     IsIdentity = false, MaxNumKey = 0},
			new ColumnDefinition("fcoperationalitems", DataType.INTEGER){Property = "_fcoperationalitems", IsPrimary = false, 
			                     IsIdentity = false, MaxNumKey = 0},
			new ColumnDefinition("flags", DataType.INTEGER){Property = "_flags", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fccompanynum", DataType.INTEGER){Property = "_fccompanynum", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0},
			new ColumnDefinition("fcparentnum", DataType.INTEGER){Property = "_fcparentnum", IsPrimary = false, IsIdentity = false, 
			                     MaxNumKey = 0}
			};
			// Columns are picked by array position, so reordering columnDefinitions changes these
			// indexes. Index 1 is unique on [0] fcsectionnum. Index 2 covers [1] fccloseeventnum
			// and [2] seqnum. Index 3 covers [0] fcsectionnum, [2] seqnum and [3] fcsectionname.
			var indexDefinitions = new[]
			{
			new IndexDefinition("fcmclosesection1", new[]
			{
				columnDefinitions[0]
			}, DbSpace.Data){IsUnique = true},
			new IndexDefinition("fcmclosesection2", new[]
			{
				columnDefinitions[1],columnDefinitions[2]
			}, DbSpace.Data),
			new IndexDefinition("fcmclosesection3", new[]
			{
				columnDefinitions[0],columnDefinitions[2],columnDefinitions[3]
			}, DbSpace.Data)};
			// The table is named "fcmclosesection", matching TableName, and the table and its
			// indexes are placed in DbSpace.Data.
			return new TableDefinition("fcmclosesection", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(fcmclosesection), "dranerel");
		}
		#endregion
	}
}
