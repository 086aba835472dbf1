/*
 * Maps rows of the giproctypxfindtyp table, which pairs giproctypenum with gifindtypenum and a
 * flags value, onto serializable objects with long fields. The static table definition is built
 * once by initTableDef and places both the table and its single index on giproctypenum in
 * DbSpace.Index. The Columns descriptors read that definition, and InitializeColumns ties the
 * fields to them by ref. No column is primary and SetMaxnumKey is empty, so callers supply every
 * value.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class giproctypxfindtyp : DataObject
	{		
		/// <summary>
		/// Static and shared by all instances. Serializing an instance carries only the three long
		/// fields, not this definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _giproctypenum;
		private long _gifindtypenum;
		private long _flags;

		#endregion
		
		#region Properties
		
		public long giproctypenum
		{
			get { return this._giproctypenum; }
			set
			{
				// The setter does not assign directly. It passes the field by ref and its name to
				// the base helper.
				base.setFieldIfDifferent(ref this._giproctypenum, value, "giproctypenum");
			}
		}

		public long gifindtypenum
		{
			get { return this._gifindtypenum; }
			set
			{
				base.setFieldIfDifferent(ref this._gifindtypenum, value, "gifindtypenum");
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
				// Computed from the type name on first access and reused after that. Its value
				// equals the table name string used in initTableDef.
				if ( _tableName == null )
				{
					_tableName = typeof( giproctypxfindtyp ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Each MapColumn call pairs a field with the descriptor of the same name. Swapping two
			// descriptors would load one column's value into the other field, with no type error,
			// because both are integers.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref this._giproctypenum, Columns.GIPROCTYPENUM );
				objectMapper.MapColumn( ref this._gifindtypenum, Columns.GIFINDTYPENUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			} );
		}

		/// <summary>
		/// Left empty because no column is a key and every MaxNumKey is 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#endregion

		public giproctypxfindtyp ()
		{
		}


		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition( "giproctypenum", DataType.Integer )
				{ Property = "_giproctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "gifindtypenum", DataType.Integer )
				{ Property = "_gifindtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "flags", DataType.Integer )
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// The only index covers giproctypenum alone, so lookups by gifindtypenum get no index
			// from this definition.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition( "giproctypxfindtyp1",
					new ColumnDefinition[] { columnDefs[0], },
					DbSpace.Index ) 
			};
			tableDef = new TableDefinition(
				"giproctypxfindtyp",
				columnDefs,
				indexDefs,
				DbSpace.Index,
				typeof( giproctypxfindtyp ),
				"dranerel" );
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>( "giproctypenum", _tableDef );
			public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>( "gifindtypenum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// Must follow the three descriptors. Static initializers run top to bottom, and an
			/// earlier line would capture nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( GIPROCTYPENUM, GIFINDTYPENUM, FLAGS );
		}
		
		public static class ColumnNames
		{
			public const string GIPROCTYPENUM = "giproctypenum";
			public const string GIFINDTYPENUM = "gifindtypenum";
			public const string FLAGS = "flags";
		}
	}
	
}
