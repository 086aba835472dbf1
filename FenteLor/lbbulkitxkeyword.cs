/*
 * Maps rows of the lbbulkitxkeyword table to objects holding three integer columns, itemtypenum,
 * keytypenum and seqnum, each kept in a long field. One static table definition, built by
 * initTableDef when the type initializes, backs both the Columns descriptors and
 * GetTableDefinition. InitializeColumns binds each private field by reference to its column. No
 * column is primary or carries a nonzero MaxNumKey, so SetMaxnumKey generates nothing.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class lbbulkitxkeyword : Meldanix.Data.DataObject {
		public static class Columns {
			/// <summary>
			/// Each descriptor reads the outer _tableDef, so touching Columns first runs the outer
			/// type initializer, and _tableDef is built before these fields are created.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef );
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( ITEMTYPENUM, KEYTYPENUM, SEQNUM );
		}

		public static class ColumnNames {
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string SEQNUM = "seqnum";
		}

		#region Variables
		private long _itemtypenum;
		private long _keytypenum;
		private long _seqnum;

		private static string _tableName = null;
		#endregion

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long itemtypenum {
			get {
				return _itemtypenum;
			}
			set {
				setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" );
			}
		}

		public long keytypenum {
			get {
				return _keytypenum;
			}
			set {
				setFieldIfDifferent( ref _keytypenum, value, "keytypenum" );
			}
		}

		public long seqnum {
			get {
				return _seqnum;
			}
			set {
				setFieldIfDifferent( ref _seqnum, value, "seqnum" );
			}
		}

		public static string TableName {
			get {
				// Caches the class name, which is the same text as the table name passed to
				// TableDefinition in initTableDef; renaming the class would change this value but
				// not the definition.
				if ( _tableName == null ) { _tableName = typeof( lbbulkitxkeyword ).Name; }
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			// The mapper receives each field by reference in the same order as Columns.All, so
			// mapped values go straight into the private fields rather than through the property
			// setters.
			builder.SetMapAction( objectMapper => {
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
			 } );
		}

		public override void SetMaxnumKey( string dataSourceName ) {	}

		public override bool UseNonStandardKeyGeneration { get { return false;} }

		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[]{ new ColumnDefinition( "itemtypenum", DataType.INTEGER ){ Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "keytypenum", DataType.INTEGER ){ Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "seqnum", DataType.INTEGER ){ Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } };
			// The only index, lbbulkitxkeyword1, covers columns[0], which is itemtypenum;
			// reordering the column array would move the index onto a different column.
			return new TableDefinition( "lbbulkitxkeyword", columns, new IndexDefinition[]{ new IndexDefinition( "lbbulkitxkeyword1", new ColumnDefinition[]{ columns[0] }, DbSpace.dranerel_default) }, DbSpace.dranerel_default, typeof( lbbulkitxkeyword ), "dranerel" );
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
