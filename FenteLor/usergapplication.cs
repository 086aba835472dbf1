/*
 * Maps one link between a usergroupnum and an appnum onto a DataObject. Both fields are Int64 and
 * together form the primary key. It follows the same pattern as the other mapped types: a static
 * TableDefinition built once at type initialization, Columns handles bound to it, a map action
 * passing both backing fields by ref, and setters routed through setFieldIfDifferent with the
 * column name.
 */
using System;
using Meldanix.Data;
using System.Linq.Expressions;
using FenteLor;
namespace FenteLor
{
[Serializable]
	public sealed class usergapplication: DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// First key column. The string "usergroupnum" in the setter, Columns, ColumnNames and
		/// initTableDef must stay identical.
		/// </summary>
		private Int64 _usergroupnum;
		public Int64 usergroupnum
		{
			get { return this._usergroupnum; }
			set
			{
				this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
			}
		}
		private Int64 _appnum;
		public Int64 appnum
		{
			get { return this._appnum; }
			set
			{
				this.setFieldIfDifferent(ref this._appnum, value, "appnum");
			}
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergapplication).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref this._appnum, Columns.APPNUM);
			});
		}		

		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn APPNUM = DatabaseColumn.Create<IntegerColumn>("appnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM,  APPNUM);
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string APPNUM = "appnum";
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
 		/// <summary>
 		/// No key is generated, since both columns have MaxNumKey 0 and IsIdentity false. Both
 		/// values come only from what is assigned to the properties.
 		/// </summary>
 		public override void SetMaxnumKey(string dataSourceName)
		{				}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{	
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			TableDefinition tblDef;
			ColumnDefinition[] arrCol;
			IndexDefinition[] arrIndex;
			
			// Position 0 is usergroupnum and position 1 is appnum, the same order as the map
			// action and Columns.All.
			arrCol = new ColumnDefinition[2];            
			arrCol[0] = new ColumnDefinition("usergroupnum", DataType.Int);            
			arrCol[0].Property = "_usergroupnum";            
			arrCol[0].IsPrimary = true;            
			arrCol[0].IsIdentity = false;            
			arrCol[0].MaxNumKey = 0;            
			arrCol[1] = new ColumnDefinition("appnum", DataType.Int);            
			arrCol[1].Property = "_appnum";            
			arrCol[1].IsPrimary = true;            
			arrCol[1].IsIdentity = false;            
			arrCol[1].MaxNumKey = 0;            
			arrIndex = new IndexDefinition[1]; 
			// The unique index covers both key columns in key order. Storing the pair (5, 12)
			// twice is therefore refused by this index as well as by the primary key.
			arrIndex[0] = new IndexDefinition("usergapplication1", new ColumnDefinition[] { arrCol[0],  arrCol[1] }, DbSpace.DEFAULT ); 
			arrIndex[0].IsUnique = true;
			tblDef = new TableDefinition("usergapplication", arrCol, arrIndex, DbSpace.DEFAULT, typeof(usergapplication),  schemaName: "dranerel" );
			return tblDef;
		}

	}
	}
