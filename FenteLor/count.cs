/*
 * Holds one integer value from a column named count, read through the count_ property. Like the
 * other record types here, it has a single non-primary column, no indexes and no generated key.
 * The shared static table definition drives the column descriptors, and the map action ties the
 * column to _count by reference.
 */
#pragma warning disable 108, 109

namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using System.Diagnostics.CodeAnalysis;
	using FenteLor.Common;

	[DoNotCreateTable("This table is a record")]
	[Serializable]
	public sealed class count : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn COUNT = DatabaseColumn.Create<IntegerColumn>( "count", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( COUNT );
		}

		public static class ColumnNames
		{
			public const string COUNT = "count";
		}

		private long _count;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// C# forbids a member named like its enclosing type, so the property is count_, while the
		/// column, the setter's name argument and ColumnNames all keep "count".
		/// </summary>
		public long count_
		{
			get { return _count; }
			set { setFieldIfDifferent(ref _count, value, "count"); }
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		static string _tableName = null;

		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( count ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				// The mapper fills _count directly by reference, bypassing count_ and its setter.
				objectMapper.MapColumn( ref _count, Columns.COUNT );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		[SuppressMessage( "Usage", "CA2214", Justification = "There are other constructors in this class" )]
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The local is count_1 for the same naming clash. The string "count" is the database
			// column name and must match Columns.COUNT and the setter's name argument.
			var count_1 = new Meldanix.Data.ColumnDefinition( "count", Meldanix.Data.DataType.Int ); count_1.Property = "_count"; count_1.IsPrimary = false; count_1.IsIdentity = false; count_1.MaxNumKey = 0;
			return new Meldanix.Data.TableDefinition( "count", new Meldanix.Data.ColumnDefinition[] { count_1 }, new Meldanix.Data.IndexDefinition[] {  }, DbSpace.NoneDbSpace, typeof( count ), "dranerel" );
		}
	}
} // end of root namespace
