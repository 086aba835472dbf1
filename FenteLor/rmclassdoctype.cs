/*
 * Maps one row of the rmclassdoctype table, five integer columns keyed by cidtid, onto a
 * DataObject subclass. The static TableDefinition comes from initTableDef when the class is first
 * used. GetTableDefinition returns it, and the nested Columns handles are built against it.
 * InitializeColumns ties each handle to its private field so the mapper can load and store rows.
 * Setters pass each new value to setFieldIfDifferent along with the column name, so changes are
 * tracked by column.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Summary description for rmclassdoctype.
	/// </summary>
	[Serializable]
	public sealed class rmclassdoctype : DataObject
	{
		
		/// <summary>
		/// Primary key; the class never fills it in, because SetMaxnumKey is empty and MaxNumKey is
		/// 0, so callers must set it before saving.
		/// </summary>
		private long _cidtid;

		/// <summary>
		/// Shared static definition, initialized before any Columns handle reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef=initTableDef();
		private long _classid;
		private long _itemtypenum;
		private long _sequenceid;
		private long _flags;
		
		
		private static string _tableName;

		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		
		public long cidtid
		{
			get{return _cidtid;}
			set
			{
				// The column-name constant must be spelled exactly as in initTableDef, or the
				// change is recorded under a column the definition does not have.
				this.setFieldIfDifferent(ref _cidtid,value,ColumnNames.CIDTID);
			}
		}
		
		
		public long classid
		{
			get{return _classid;}
			set
			{
				this.setFieldIfDifferent(ref _classid,value,ColumnNames.CLASSID);
			}
		}
		
		
		public long itemtypenum
		{
			get{return _itemtypenum;}
			set
			{
				this.setFieldIfDifferent(ref _itemtypenum,value,ColumnNames.ITEMTYPENUM);
			}
		}
		
		
		public long sequenceid
		{
			get{return _sequenceid;}
			set
			{
				this.setFieldIfDifferent(ref _sequenceid,value,ColumnNames.SEQUENCEID);
			}
		}
		
		
		public long flags
		{
			get{return _flags;}
			set
			{
				// The value is stored as an opaque long; this class does not interpret or check
				// its bits.
				this.setFieldIfDifferent(ref _flags,value,ColumnNames.FLAGS);
			}
		}
		
		
		public static string TableName
		{
			// Returns the cached class name, "rmclassdoctype" on the first call and every later
			// one.
			get { return _tableName ?? (_tableName = typeof(rmclassdoctype).Name); }
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Adding a column needs a field, a ColumnNames constant, a Columns handle, a
			// definition entry and a MapColumn line here, all using the same name.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _cidtid, Columns.CIDTID);
				objectMapper.MapColumn( ref _classid, Columns.CLASSID);
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn( ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn( ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// No key lookup is done here, which leaves cidtid to the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}

		#region InitializeTableDef		
		internal static TableDefinition initTableDef()
		{
		ColumnDefinition[] _Columns;
		
		IndexDefinition[] _indexes;
		
		TableDefinition _tableDefinition;
		
		_Columns=new ColumnDefinition[]{
		
		
		new ColumnDefinition("cidtid",DataType.Integer),
		new ColumnDefinition("classid",DataType.Integer),
		new ColumnDefinition("itemtypenum",DataType.Integer),
		new ColumnDefinition("sequenceid",DataType.Integer),
		new ColumnDefinition("flags",DataType.Integer)};
		
		// Array indexes below match the order of the ColumnDefinition list above: 0 cidtid through
		// 4 flags. Reordering that list shifts which column becomes primary.
		_Columns[0].IsPrimary=true;
		_Columns[0].IsIdentity=false;
		_Columns[0].MaxNumKey=0;
		
		_Columns[0].Property="_cidtid";
		_Columns[1].IsPrimary=false;
		_Columns[1].IsIdentity=false;
		_Columns[1].MaxNumKey=0;
		
		_Columns[1].Property="_classid";
		_Columns[2].IsPrimary=false;
		_Columns[2].IsIdentity=false;
		_Columns[2].MaxNumKey=0;
		
		_Columns[2].Property="_itemtypenum";
		_Columns[3].IsPrimary=false;
		_Columns[3].IsIdentity=false;
		_Columns[3].MaxNumKey=0;
		
		_Columns[3].Property="_sequenceid";
		_Columns[4].IsPrimary=false;
		_Columns[4].IsIdentity=false;
		_Columns[4].MaxNumKey=0;
		
		_Columns[4].Property="_flags";
		// The index covers cidtid alone. No IsUnique assignment follows, so it takes whatever
		// IndexDefinition sets by default.
		_indexes=new IndexDefinition[]{
		new IndexDefinition("rmclassdoctype1",new ColumnDefinition[]{_Columns[0]},DbSpace.Default)};
		_tableDefinition=new TableDefinition("rmclassdoctype",_Columns,_indexes,DbSpace.Default,typeof(rmclassdoctype),"dranerel");
		
		return _tableDefinition;
		}
		#endregion

		public static class Columns
		{
			/// <summary>
			/// Reading any handle triggers the outer static initializer first, so _tableDef is
			/// never null here.
			/// </summary>
			public static readonly IntegerColumn CIDTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CIDTID, _tableDef);
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSID, _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCEID, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All repeats the five handles in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CIDTID, CLASSID, ITEMTYPENUM, SEQUENCEID, FLAGS);
		}

		public static class ColumnNames
		{
			public const string CIDTID = "cidtid";
			public const string CLASSID = "classid";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string SEQUENCEID = "sequenceid";
			public const string FLAGS = "flags";
		}
		
	}

}
