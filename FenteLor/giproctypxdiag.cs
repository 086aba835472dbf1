/*
 * Maps rows of the giproctypxdiag table onto serializable objects, each holding one of its three
 * integer columns in a long field. initTableDef runs once from the static initializer and
 * describes the columns and one index on giproctypenum, with no column marked primary. The nested
 * Columns descriptors are created against that same definition, and InitializeColumns binds each
 * field to its descriptor by ref. Writes go through the properties to the base class helper, and
 * SetMaxnumKey does nothing, which fits the absence of a primary column.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class giproctypxdiag : DataObject
	{		
		/// <summary>
		/// Built by the type's static initializer before any instance or Columns descriptor can
		/// read it. initTableDef must not touch Columns, or Columns would be initialized while this
		/// field is still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _giproctypenum;
		private long _diagnum;
		private long _flags;

		#endregion
		
		#region Properties
		
		public long giproctypenum
		{
			get { return this._giproctypenum; }
			set
			{
				// The field goes by ref so the base helper does the assignment itself. The name
				// string is the same as the property name and the column name.
				base.setFieldIfDifferent(ref this._giproctypenum, value, "giproctypenum");
			}
		}

		public long diagnum
		{
			get { return this._diagnum; }
			set
			{
				base.setFieldIfDifferent(ref this._diagnum, value, "diagnum");
			}
		}

		public long flags
		{
			get { return this._flags; }
			set
			{
				base.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		#endregion
		
		#region Other Stuff

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Filled from the class name on first use, which is the same text as the table
				// name in initTableDef. A repeated first call only recomputes the same string.
				if ( _tableName == null )
				{
					_tableName = typeof( giproctypxdiag ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate is stored here and run later by the mapper. Passing each field by ref
			// lets the mapper reach the field itself, not a copy. Keep one MapColumn call for each
			// column defined in initTableDef.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref this._giproctypenum, Columns.GIPROCTYPENUM );
				objectMapper.MapColumn( ref this._diagnum, Columns.DIAGNUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#endregion

		public giproctypxdiag ()
		{
		}


		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition( "giproctypenum", DataType.Integer )
				{ Property = "_giproctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "diagnum", DataType.Integer )
				{ Property = "_diagnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "flags", DataType.Integer )
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Indexes the first column only and puts the index in the same DbSpace.Release space
			// as the table.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition( "giproctypxdiag1",
					new ColumnDefinition[] { columnDefs[0], },
					DbSpace.Release ) 
			};
			tableDef = new TableDefinition(
				"giproctypxdiag",
				columnDefs,
				indexDefs,
				DbSpace.Release,
				typeof( giproctypxdiag ),
				"dranerel" );
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>( "giproctypenum", _tableDef );
			public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>( "diagnum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// Built from the three descriptors above, so it must stay after them. Static fields
			/// initialize in textual order, and moving this line up would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( GIPROCTYPENUM, DIAGNUM, FLAGS );
		}
		
		public static class ColumnNames
		{
			public const string GIPROCTYPENUM = "giproctypenum";
			public const string DIAGNUM = "diagnum";
			public const string FLAGS = "flags";
		}
	}
	
}
