/*
 * Maps one link between a usergroupnum and a cqnum onto a DataObject. Both fields are Int64 and
 * together form the primary key. A static TableDefinition is built once at type initialization and
 * shared through GetTableDefinition and the Columns handles. The map action passes both backing
 * fields by ref, and the setters go through setFieldIfDifferent with the column name.
 */
using System;
using Meldanix.Data;
using System.Linq.Expressions;
using FenteLor;
namespace FenteLor
{
[Serializable]
	public sealed class usergcustomquery: DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		private Int64 _usergroupnum;
		public Int64 usergroupnum
		{
			get { return this._usergroupnum; }
			set
			{
				this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
			}
		}
		/// <summary>
		/// Second key column. Its name "cqnum" is repeated in the setter, Columns, ColumnNames and
		/// initTableDef.
		/// </summary>
		private Int64 _cqnum;
		public Int64 cqnum
		{
			get { return this._cqnum; }
			set
			{
				this.setFieldIfDifferent(ref this._cqnum, value, "cqnum");
			}
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergcustomquery).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref this._cqnum, Columns.CQNUM);
			});
		}		

		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM,  CQNUM);
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string CQNUM = "cqnum";
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
 		/// <summary>
 		/// Empty override: with MaxNumKey 0 and IsIdentity false on both columns, neither key part
 		/// is produced here.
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
			
			// Index positions 0 and 1 must keep the order usergroupnum, cqnum used by the map
			// action and Columns.All.
			arrCol = new ColumnDefinition[2];            
			arrCol[0] = new ColumnDefinition("usergroupnum", DataType.Int);            
			arrCol[0].Property = "_usergroupnum";            
			arrCol[0].IsPrimary = true;            
			arrCol[0].IsIdentity = false;            
			arrCol[0].MaxNumKey = 0;            
			arrCol[1] = new ColumnDefinition("cqnum", DataType.Int);            
			arrCol[1].Property = "_cqnum";            
			arrCol[1].IsPrimary = true;            
			arrCol[1].IsIdentity = false;            
			arrCol[1].MaxNumKey = 0;            
			// Two indexes are declared. The first covers the full key in key order. The second
			// covers cqnum alone, because cqnum is not the leading column of the first. IsUnique
			// is set on neither.
			arrIndex = new IndexDefinition[2]; 
			arrIndex[0] = new IndexDefinition("usergcustomquery1", new ColumnDefinition[] { arrCol[0],  arrCol[1] }, DbSpace.DEFAULT );			
			arrIndex[1] = new IndexDefinition("usergcustomquery2", new ColumnDefinition[] { arrCol[1] }, DbSpace.DEFAULT );			
			tblDef = new TableDefinition("usergcustomquery", arrCol, arrIndex, DbSpace.DEFAULT, typeof(usergcustomquery),  schemaName: "dranerel" );
			return tblDef;
		}

	}
	}
