/*
 * Maps one link between a usergroupnum and a doctemplatenum onto a DataObject. Both fields are
 * Int64 and together form the primary key. A static TableDefinition is built once at type
 * initialization and returned by GetTableDefinition. The Columns handles are bound to it, the map
 * action passes both backing fields by ref, and the setters route through setFieldIfDifferent with
 * the column name.
 */
using System;
using Meldanix.Data;
using System.Linq.Expressions;
using FenteLor;
namespace FenteLor
{
[Serializable]
	public sealed class usergdoctemplate: DataObject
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
		/// Second key column. "doctemplatenum" must read the same in the setter, Columns,
		/// ColumnNames and initTableDef.
		/// </summary>
		private Int64 _doctemplatenum;
		public Int64 doctemplatenum
		{
			get { return this._doctemplatenum; }
			set
			{
				this.setFieldIfDifferent(ref this._doctemplatenum, value, "doctemplatenum");
			}
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergdoctemplate).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref this._doctemplatenum, Columns.DOCTEMPLATENUM);
			});
		}		

		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn DOCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("doctemplatenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM,  DOCTEMPLATENUM);
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string DOCTEMPLATENUM = "doctemplatenum";
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
 		/// <summary>
 		/// Empty override: MaxNumKey 0 and IsIdentity false on both columns mean no key part is
 		/// generated here.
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
			
			// Position 0 is usergroupnum and position 1 is doctemplatenum, the order the map
			// action and Columns.All also use.
			arrCol = new ColumnDefinition[2];            
			arrCol[0] = new ColumnDefinition("usergroupnum", DataType.Int);            
			arrCol[0].Property = "_usergroupnum";            
			arrCol[0].IsPrimary = true;            
			arrCol[0].IsIdentity = false;            
			arrCol[0].MaxNumKey = 0;            
			arrCol[1] = new ColumnDefinition("doctemplatenum", DataType.Int);            
			arrCol[1].Property = "_doctemplatenum";            
			arrCol[1].IsPrimary = true;            
			arrCol[1].IsIdentity = false;            
			arrCol[1].MaxNumKey = 0;            
			arrIndex = new IndexDefinition[1]; 
			// The unique index spans both key columns in key order. A second row with the same
			// pair, such as (3, 7), is refused by it as well as by the primary key.
			arrIndex[0] = new IndexDefinition("usergdoctemplate1", new ColumnDefinition[] { arrCol[0],  arrCol[1] }, DbSpace.DEFAULT ); 
			arrIndex[0].IsUnique = true;
			tblDef = new TableDefinition("usergdoctemplate", arrCol, arrIndex, DbSpace.DEFAULT, typeof(usergdoctemplate),  schemaName: "dranerel" );
			return tblDef;
		}

	}
	}
