/*
 * Maps rows of the dctemplatexinst table, two long columns pairing a dctemplatenum with an
 * institution, onto a DataObject. The static initTableDef builds the table definition once,
 * GetTableDefinition hands it out, and the nested Columns fields are created against that same
 * definition. InitializeColumns ties each backing field to its Columns entry. Neither column is
 * marked primary, no index is defined and SetMaxnumKey generates nothing, so callers supply both
 * values themselves.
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
	public sealed class dctemplatexinst : DataObject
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
		private long _dctemplatenum;
		
		/// <summary>
		/// Property for _dctemplatenum with change tracking
		/// </summary>
		public long dctemplatenum
		{
			get { return _dctemplatenum;}
			// The string passed here must stay equal to the column name in initTableDef and
			// ColumnNames; renaming a column means changing all of them together.
			set { setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");}
		}
		
		private long _institution;
		
		/// <summary>
		/// Property for _institution with change tracking
		/// </summary>
		public long institution
		{
			get { return _institution;}
			set { setFieldIfDifferent(ref _institution, value, "institution");}
		}
		
		#endregion
		
		private static string _tableName;
		#region "Guarded Properties"
		public static string TableName
		{
			get
		{
			if (_tableName == null) _tableName = typeof(dctemplatexinst).Name;
			return _tableName;
		}	}
		#endregion
		#region "AbstractMethods"
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// MapColumn receives the backing field by reference, so any value the mapper
				// writes lands in the field directly and does not pass through the property
				// setter.
				objectMapper.MapColumn( ref _dctemplatenum, Columns.DCTEMPLATENUM );
				objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
			} );
		}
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
			ColumnDefinition[] tableColumns = new ColumnDefinition[2];
			tableColumns[0] = new ColumnDefinition("dctemplatenum", DataType.LONGINT);
			tableColumns[0].Property = "_dctemplatenum";
			tableColumns[0].IsPrimary = false;
			tableColumns[0].IsIdentity = false;
			tableColumns[0].MaxNumKey = 0;
			tableColumns[1] = new ColumnDefinition("institution", DataType.LONGINT);
			tableColumns[1].Property = "_institution";
			tableColumns[1].IsPrimary = false;
			tableColumns[1].IsIdentity = false;
			tableColumns[1].MaxNumKey = 0;


			IndexDefinition[] tableIndexes = new IndexDefinition[0];

			// Both columns have IsPrimary false and the index array is empty, so this definition
			// carries no key and no index of any kind.
			return new TableDefinition("dctemplatexinst",tableColumns, tableIndexes, DbSpace.DATAA, typeof(dctemplatexinst),"dranerel");
		}
		#endregion
		
		
		public static class Columns
		{
			/// <summary>
			/// These initializers read _tableDef; reading that static field runs the outer class's
			/// type initializer first, so initTableDef has finished before any column object is
			/// created.
			/// </summary>
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { DCTEMPLATENUM, INSTITUTION } );
		}

		public static class ColumnNames
		{
			public const string DCTEMPLATENUM = "dctemplatenum";
			public const string INSTITUTION = "institution";
		}
	}
}
