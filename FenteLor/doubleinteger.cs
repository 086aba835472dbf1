/*
 * Maps two integer columns that together form the primary key, with no indexes and no generated
 * numbers. The columns appear in the same order everywhere, intfield2 then intfield1: in
 * Columns.All, in the map action and in the ColumnDefinition array. A new column should take the
 * same position in all three. The table definition built once by initTableDef is shared by every
 * instance through GetTableDefinition.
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
	public sealed class doubleinteger : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn INTFIELD2 = DatabaseColumn.Create<IntegerColumn>( "intfield2", _tableDef );
			public static readonly IntegerColumn INTFIELD1 = DatabaseColumn.Create<IntegerColumn>( "intfield1", _tableDef );
			/// <summary>
			/// All lists intfield2 first, in the same order as the definition array in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( INTFIELD2, INTFIELD1 );
		}

		public static class ColumnNames
		{
			public const string INTFIELD2 = "intfield2";
			public const string INTFIELD1 = "intfield1";
		}

		private long _intfield2;
		private long _intfield1;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long intfield2
		{
			get { return _intfield2; }
			set { setFieldIfDifferent(ref _intfield2, value, "intfield2"); }
		}

		public long intfield1
		{
			get { return _intfield1; }
			set { setFieldIfDifferent(ref _intfield1, value, "intfield1"); }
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
					_tableName = typeof( doubleinteger ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				// Each call binds a field by reference to its column descriptor, so the mapper
				// fills or reads both longs without going through the setters.
				objectMapper.MapColumn( ref _intfield2, Columns.INTFIELD2 );
				objectMapper.MapColumn( ref _intfield1, Columns.INTFIELD1 );
			} );
		}

		/// <summary>
		/// Empty because both key columns have MaxNumKey 0. Neither part of the key is generated,
		/// so callers must set both values themselves.
		/// </summary>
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
			// Both columns set IsPrimary, which makes a two-column key. A row with intfield2 = 3
			// and intfield1 = 5 is a different key from one with 3 and 6, but a second row with 3
			// and 5 would repeat the key.
			var intfield2 = new Meldanix.Data.ColumnDefinition( "intfield2", Meldanix.Data.DataType.Int ); intfield2.Property = "_intfield2"; intfield2.IsPrimary = true; intfield2.IsIdentity = false; intfield2.MaxNumKey = 0;
			var intfield1 = new Meldanix.Data.ColumnDefinition( "intfield1", Meldanix.Data.DataType.Int ); intfield1.Property = "_intfield1"; intfield1.IsPrimary = true; intfield1.IsIdentity = false; intfield1.MaxNumKey = 0;
			return new Meldanix.Data.TableDefinition( "doubleinteger", new Meldanix.Data.ColumnDefinition[] { intfield2, intfield1 }, new Meldanix.Data.IndexDefinition[] {  }, DbSpace.NoneDbSpace, typeof( doubleinteger ), "dranerel" );
		}
	}
} // end of root namespace
