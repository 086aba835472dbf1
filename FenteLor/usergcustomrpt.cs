/*
 * Maps one link between a customrptnum and a usergroupnum onto a DataObject. Both fields are Int64
 * and together form the primary key. A static TableDefinition built at type initialization backs
 * GetTableDefinition and the Columns handles. The map action binds both backing fields by ref, and
 * setters pass the column name to setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using System.Linq.Expressions;
using FenteLor;
namespace FenteLor
{
[Serializable]
	public sealed class usergcustomrpt: DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// customrptnum is key position 0 here, so usergroupnum comes second. This is unlike the
		/// other user-group link tables in this set, where usergroupnum is first.
		/// </summary>
		private Int64 _customrptnum;
		public Int64 customrptnum
		{
			get { return this._customrptnum; }
			set
			{
				this.setFieldIfDifferent(ref this._customrptnum, value, "customrptnum");
			}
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
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergcustomrpt).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._customrptnum, Columns.CUSTOMRPTNUM);
				objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
			});
		}		

		public static class Columns
		{
			public static readonly IntegerColumn CUSTOMRPTNUM = DatabaseColumn.Create<IntegerColumn>("customrptnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(CUSTOMRPTNUM,  USERGROUPNUM);
		}

		public static class ColumnNames
		{
			public const string CUSTOMRPTNUM = "customrptnum";
			public const string USERGROUPNUM = "usergroupnum";
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
 		/// <summary>
 		/// Empty override: both key columns have MaxNumKey 0 and IsIdentity false, so their values
 		/// come only from assignments.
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
			
			// Position 0 is customrptnum and position 1 is usergroupnum, matching the map action
			// and Columns.All.
			arrCol = new ColumnDefinition[2];            
			arrCol[0] = new ColumnDefinition("customrptnum", DataType.Int);            
			arrCol[0].Property = "_customrptnum";            
			arrCol[0].IsPrimary = true;            
			arrCol[0].IsIdentity = false;            
			arrCol[0].MaxNumKey = 0;            
			arrCol[1] = new ColumnDefinition("usergroupnum", DataType.Int);            
			arrCol[1].Property = "_usergroupnum";            
			arrCol[1].IsPrimary = true;            
			arrCol[1].IsIdentity = false;            
			arrCol[1].MaxNumKey = 0;            
			arrIndex = new IndexDefinition[1]; 
			// The only index lists usergroupnum before customrptnum, the reverse of the key order
			// in arrCol, and IsUnique is not set on it.
			arrIndex[0] = new IndexDefinition("usergcustomrpt2", new ColumnDefinition[] { arrCol[1],  arrCol[0] }, DbSpace.DEFAULT );			
			tblDef = new TableDefinition("usergcustomrpt", arrCol, arrIndex, DbSpace.DEFAULT, typeof(usergcustomrpt),  schemaName: "dranerel" );
			return tblDef;
		}

	}
	}
