/*
 * Maps rows of the giproctypxmedproc table, linking giproctypenum to medprocnum with a flags
 * value, onto serializable objects whose columns are long fields. initTableDef, run once by the
 * static initializer, defines the three integer columns and an index on giproctypenum, both in
 * DbSpace.Release. The nested Columns descriptors are created from that definition and used by the
 * map delegate in InitializeColumns. No column is primary, and key generation does nothing.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class giproctypxmedproc : DataObject
	{		
		/// <summary>
		/// Initialized before first use by any instance or by Columns. The Columns initializer
		/// reads this field and so depends on it already being built.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _giproctypenum;
		private long _medprocnum;
		private long _flags;

		#endregion
		
		#region Properties
		
		public long giproctypenum
		{
			get { return this._giproctypenum; }
			set
			{
				// Writes go through the base helper with the field by ref and its column name,
				// instead of a plain assignment.
				base.setFieldIfDifferent(ref this._giproctypenum, value, "giproctypenum");
			}
		}

		public long medprocnum
		{
			get { return this._medprocnum; }
			set
			{
				base.setFieldIfDifferent(ref this._medprocnum, value, "medprocnum");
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
				if ( _tableName == null )
				{
					// Lazily set from the class name, which is the same text as the table name
					// given to TableDefinition below.
					_tableName = typeof( giproctypxmedproc ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Stores a delegate that the mapper runs later. The by-ref arguments let it read or
			// write the three fields directly. One call per column in initTableDef keeps loading
			// and saving complete.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref this._giproctypenum, Columns.GIPROCTYPENUM );
				objectMapper.MapColumn( ref this._medprocnum, Columns.MEDPROCNUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			} );
		}

		/// <summary>
		/// Intentionally a no-op for this table. No column is primary and MaxNumKey is 0
		/// throughout.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#endregion

		public giproctypxmedproc ()
		{
		}


		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			// Each Property string names the private backing field, not the public property.
			// Renaming a field means updating this string as well.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition( "giproctypenum", DataType.Integer )
				{ Property = "_giproctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "medprocnum", DataType.Integer )
				{ Property = "_medprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "flags", DataType.Integer )
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition( "giproctypxmedproc1",
					new ColumnDefinition[] { columnDefs[0], },
					DbSpace.Release ) 
			};
			tableDef = new TableDefinition(
				"giproctypxmedproc",
				columnDefs,
				indexDefs,
				DbSpace.Release,
				typeof( giproctypxmedproc ),
				"dranerel" );
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>( "giproctypenum", _tableDef );
			public static readonly IntegerColumn MEDPROCNUM = DatabaseColumn.Create<IntegerColumn>( "medprocnum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// Depends on GIPROCTYPENUM, MEDPROCNUM and FLAGS being assigned first, which textual
			/// order guarantees only while this line stays last.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( GIPROCTYPENUM, MEDPROCNUM, FLAGS );
		}
		
		public static class ColumnNames
		{
			public const string GIPROCTYPENUM = "giproctypenum";
			public const string MEDPROCNUM = "medprocnum";
			public const string FLAGS = "flags";
		}
	}
	
}
