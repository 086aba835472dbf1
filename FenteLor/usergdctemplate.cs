/*
 * Maps rows of the usergdctemplate table onto a DataObject, linking a usergroupnum to a
 * dctemplatenum with a dctemplateprivs value. initTableDef builds the three-column definition
 * once, marking the first two columns primary so the pair acts as the key, and the nested Columns
 * fields are created from that definition. InitializeColumns binds each backing field to its
 * column. SetMaxnumKey draws no key and no index is declared, so both key values come from the
 * caller.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
	[Serializable]
	public sealed class usergdctemplate : DataObject
	{
		#region "TableDef"
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion
		#region "Fields"
		private long _usergroupnum;
		
		/// <summary>
		/// Property for _usergroupnum with change tracking
		/// </summary>
		public long usergroupnum
		{
			get { return _usergroupnum;}
			// Each setter's name string has to match the column name used in initTableDef, Columns
			// and ColumnNames.
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");}
		}
		
		private long _dctemplatenum;
		
		/// <summary>
		/// Property for _dctemplatenum with change tracking
		/// </summary>
		public long dctemplatenum
		{
			get { return _dctemplatenum;}
			set { setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");}
		}
		
		private long _dctemplateprivs;
		
		/// <summary>
		/// Property for _dctemplateprivs with change tracking
		/// </summary>
		public long dctemplateprivs
		{
			get { return _dctemplateprivs;}
			set { setFieldIfDifferent(ref _dctemplateprivs, value, "dctemplateprivs");}
		}
		
		#endregion
		
		private static string _tableName;
		#region "Guarded Properties"
		public static string TableName
		{
			get
		{
			if (_tableName == null) _tableName = typeof(usergdctemplate).Name;
			return _tableName;
		}	}
		#endregion
		#region "AbstractMethods"
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are passed by reference in the same order as the definitions, so mapper
				// writes reach them without the property setter.
				objectMapper.MapColumn( ref _usergroupnum, Columns.USERGROUPNUM );
				objectMapper.MapColumn( ref _dctemplatenum, Columns.DCTEMPLATENUM );
				objectMapper.MapColumn( ref _dctemplateprivs, Columns.DCTEMPLATEPRIVS );
			} );
		}
		/// <summary>
		/// Neither key column has a MaxNumKey, so both usergroupnum and dctemplatenum must be set
		/// before the row is stored.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Nothing to generate on this table
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] tableColumns = new ColumnDefinition[3];
			tableColumns[0] = new ColumnDefinition("usergroupnum", DataType.LONGINT);
			tableColumns[0].Property = "_usergroupnum";
			// With dctemplatenum this makes a two-part key: group 2 with template 9 and group 2
			// with template 10 are distinct rows, while a second row for group 2 and template 9
			// collides.
			tableColumns[0].IsPrimary = true;
			tableColumns[0].IsIdentity = false;
			tableColumns[0].MaxNumKey = 0;
			tableColumns[1] = new ColumnDefinition("dctemplatenum", DataType.LONGINT);
			tableColumns[1].Property = "_dctemplatenum";
			tableColumns[1].IsPrimary = true;
			tableColumns[1].IsIdentity = false;
			tableColumns[1].MaxNumKey = 0;
			tableColumns[2] = new ColumnDefinition("dctemplateprivs", DataType.LONGINT);
			tableColumns[2].Property = "_dctemplateprivs";
			tableColumns[2].IsPrimary = false;
			tableColumns[2].IsIdentity = false;
			tableColumns[2].MaxNumKey = 0;


			// The index array is empty; the two primary columns are the only key information in
			// this definition.
			IndexDefinition[] tableIndexes = new IndexDefinition[0];

			return new TableDefinition("usergdctemplate",tableColumns, tableIndexes, DbSpace.DATAA, typeof(usergdctemplate),"dranerel");
		}
		#endregion
		
		
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			/// <summary>
			/// Reading _tableDef here runs the outer type initializer first, so the definition
			/// exists before these column objects are built.
			/// </summary>
			public static readonly IntegerColumn DCTEMPLATEPRIVS = DatabaseColumn.Create<IntegerColumn>("dctemplateprivs", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { USERGROUPNUM, DCTEMPLATENUM, DCTEMPLATEPRIVS } );
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string DCTEMPLATENUM = "dctemplatenum";
			public const string DCTEMPLATEPRIVS = "dctemplateprivs";
		}
	}
}
