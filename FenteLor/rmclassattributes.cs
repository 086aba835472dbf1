/*
 * Maps one row of the rmclassattributes table, four integer columns keyed by classattributeid,
 * onto a DataObject subclass. A single static TableDefinition, built once by initTableDef,
 * describes the columns and a unique index on the key. The nested Columns class creates typed
 * column handles from that same definition, and InitializeColumns binds each handle to its private
 * field. Every property setter routes changes through setFieldIfDifferent, tagged with the
 * matching ColumnNames constant.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Summary description for rmclassattributes.
	/// </summary>
	[Serializable]
	public sealed class rmclassattributes : DataObject
	{
		
		/// <summary>
		/// Primary key value; nothing in this class generates it, so a new object holds 0 until a
		/// caller assigns one.
		/// </summary>
		private long _classattributeid;

		/// <summary>
		/// Created once by the type initializer; GetTableDefinition and every Columns handle share
		/// this one instance, so an edit to initTableDef reaches both.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef=initTableDef();
		private long _attributeid;
		private long _classid;
		private long _sequenceid;
		
		
		private static string _tableName;

		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		
		public long classattributeid
		{
			get{return _classattributeid;}
			set
			{
				// The field goes by ref together with its column name, so the base helper can
				// compare and assign in one place; the name must match the ColumnNames entry for
				// this field.
				this.setFieldIfDifferent(ref _classattributeid,value,ColumnNames.CLASSATTRIBUTEID);
			}
		}
		
		
		public long attributeid
		{
			get{return _attributeid;}
			set
			{
				this.setFieldIfDifferent(ref _attributeid,value,ColumnNames.ATTRIBUTEID);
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
		
		
		public long sequenceid
		{
			get{return _sequenceid;}
			set
			{
				this.setFieldIfDifferent(ref _sequenceid,value,ColumnNames.SEQUENCEID);
			}
		}
		
		
		public static string TableName
		{
			// On the first call _tableName is null, so the type name "rmclassattributes" is cached
			// and returned. It matches the table name in initTableDef only because both use the
			// same text; renaming the class would change this value alone.
			get { return _tableName ?? (_tableName = typeof(rmclassattributes).Name); }
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each ref pairs a private field with the Columns handle of the same name, in the
			// column order of initTableDef.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _classattributeid, Columns.CLASSATTRIBUTEID);
				objectMapper.MapColumn( ref _attributeid, Columns.ATTRIBUTEID);
				objectMapper.MapColumn( ref _classid, Columns.CLASSID);
				objectMapper.MapColumn( ref _sequenceid, Columns.SEQUENCEID);
			});
		}
		
		/// <summary>
		/// Empty body: this override assigns no key value, so the primary key keeps whatever the
		/// caller set.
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
		
		
		new ColumnDefinition("classattributeid",DataType.Integer),
		new ColumnDefinition("attributeid",DataType.Integer),
		new ColumnDefinition("classid",DataType.Integer),
		new ColumnDefinition("sequenceid",DataType.Integer)};
		
		// Column 0 is the only primary column. Each Property string names the private field that
		// column feeds, for example column 0 to _classattributeid.
		_Columns[0].IsPrimary=true;
		_Columns[0].IsIdentity=false;
		_Columns[0].MaxNumKey=0;
		
		_Columns[0].Property="_classattributeid";
		_Columns[1].IsPrimary=false;
		_Columns[1].IsIdentity=false;
		_Columns[1].MaxNumKey=0;
		
		_Columns[1].Property="_attributeid";
		_Columns[2].IsPrimary=false;
		_Columns[2].IsIdentity=false;
		_Columns[2].MaxNumKey=0;
		
		_Columns[2].Property="_classid";
		_Columns[3].IsPrimary=false;
		_Columns[3].IsIdentity=false;
		_Columns[3].MaxNumKey=0;
		
		_Columns[3].Property="_sequenceid";
		_indexes=new IndexDefinition[]{
		new IndexDefinition("rmclassattributes1",new ColumnDefinition[]{_Columns[0]},DbSpace.Default)};
		// The single index covers column 0 alone and is flagged unique, so a store built from this
		// definition holds at most one row per classattributeid.
		_indexes[0].IsUnique=true;
		_tableDefinition=new TableDefinition("rmclassattributes",_Columns,_indexes,DbSpace.Default,typeof(rmclassattributes),"dranerel");
		
		return _tableDefinition;
		}
		#endregion

		public static class Columns
		{
			/// <summary>
			/// Reading any of these fields first runs the outer class's static initializer, so
			/// _tableDef is already built when the handles are created.
			/// </summary>
			public static readonly IntegerColumn CLASSATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSATTRIBUTEID, _tableDef);
			public static readonly IntegerColumn ATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATTRIBUTEID, _tableDef);
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSID, _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCEID, _tableDef);
			/// <summary>
			/// All lists the four handles in the same order as the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CLASSATTRIBUTEID, ATTRIBUTEID, CLASSID, SEQUENCEID);
		}

		public static class ColumnNames
		{
			public const string CLASSATTRIBUTEID = "classattributeid";
			public const string ATTRIBUTEID = "attributeid";
			public const string CLASSID = "classid";
			public const string SEQUENCEID = "sequenceid";
		}
		
	}

}
