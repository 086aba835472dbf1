/*
 * Maps rows of the giproctypxdoctype table, four integer columns with none of them primary, onto
 * serializable objects that store each column in a long field. initTableDef runs once from the
 * static initializer and describes the columns plus one index on giproctypenum in DbSpace.Release.
 * The nested Columns descriptors are then created from that definition. InitializeColumns
 * registers a delegate that binds each field by ref to its descriptor, and the properties send
 * writes through the base class helper. No key is ever generated: SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration is false.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class giproctypxdoctype : DataObject
	{		
		/// <summary>
		/// Set once, when the type is first used. Every instance and every Columns descriptor
		/// shares this one definition rather than building its own.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _giproctypenum;
		private long _itemtypenum;
		private long _keytypenum;
		private long _flags;

		#endregion
		
		#region Properties
		
		public long giproctypenum
		{
			get { return this._giproctypenum; }
			set
			{
				// Passes the backing field by ref together with the literal name. Keeping that
				// literal the same as the property name and the column name in initTableDef keeps
				// all three in step.
				base.setFieldIfDifferent(ref this._giproctypenum, value, "giproctypenum");
			}
		}

		public long itemtypenum
		{
			get { return this._itemtypenum; }
			set
			{
				base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
			}
		}

		public long keytypenum
		{
			get { return this._keytypenum; }
			set
			{
				base.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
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
				// Cached from typeof(giproctypxdoctype).Name, which matches the table name passed
				// to TableDefinition. Renaming the class would change this value but not the table
				// name.
				if ( _tableName == null )
				{
					_tableName = typeof( giproctypxdoctype ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Registered here but called by the mapper. The four MapColumn calls follow the column
			// order of initTableDef. A column added there also needs a field, a property and a
			// matching call here.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref this._giproctypenum, Columns.GIPROCTYPENUM );
				objectMapper.MapColumn( ref this._itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref this._keytypenum, Columns.KEYTYPENUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			} );
		}

		/// <summary>
		/// Does nothing. Every column has IsPrimary false and MaxNumKey 0, so there is no key value
		/// to fill in.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#endregion

		public giproctypxdoctype ()
		{
		}


		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			// Order matters here. The index below picks its column as columnDefs[0], so inserting
			// a new column at the front would move the index onto that column.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition( "giproctypenum", DataType.Integer )
				{ Property = "_giproctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "itemtypenum", DataType.Integer )
				{ Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "keytypenum", DataType.Integer )
				{ Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "flags", DataType.Integer )
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition( "giproctypxdoctype1",
					new ColumnDefinition[] { columnDefs[0], },
					DbSpace.Release ) 
			};
			tableDef = new TableDefinition(
				"giproctypxdoctype",
				columnDefs,
				indexDefs,
				DbSpace.Release,
				typeof( giproctypxdoctype ),
				"dranerel" );
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>( "giproctypenum", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// Built from the four descriptors declared above it. Static fields initialize in
			/// textual order, so moving this line up would hand nulls to Create.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( GIPROCTYPENUM, ITEMTYPENUM, KEYTYPENUM, FLAGS );
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time copies of the column names, usable where a constant string is needed,
			/// such as attribute arguments or switch labels. They must match the strings in
			/// initTableDef.
			/// </summary>
			public const string GIPROCTYPENUM = "giproctypenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string FLAGS = "flags";
		}
	}
	
}
