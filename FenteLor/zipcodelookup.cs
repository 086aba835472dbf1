/*
 * Maps rows of the zipcodelookup table to objects with three fixed-length string columns: zipcode
 * of 10 characters, and vrstate and vrcity of 50. The static definition from initTableDef is
 * shared by the Columns descriptors and GetTableDefinition, and InitializeColumns binds each field
 * by reference to its column. No column is primary and no index is defined, so SetMaxnumKey does
 * nothing.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class zipcodelookup : Meldanix.Data.DataObject {
		public static class Columns {
			public static readonly Meldanix.Data.CharColumn ZIPCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("zipcode", _tableDef );
			public static readonly Meldanix.Data.CharColumn VRSTATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("vrstate", _tableDef );
			public static readonly Meldanix.Data.CharColumn VRCITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("vrcity", _tableDef );
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( ZIPCODE, VRSTATE, VRCITY );
		}

		public static class ColumnNames {
			public const string ZIPCODE = "zipcode";
			public const string VRSTATE = "vrstate";
			public const string VRCITY = "vrcity";
		}

		#region Variables
		/// <summary>
		/// Each string field starts at the shared default string instead of null.
		/// </summary>
		private string _zipcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _vrstate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _vrcity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName = null;
		#endregion

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public string zipcode {
			get {
				return _zipcode;
			}
			set {
				// Passes the field and its column name to setFieldIfDifferent, whereas the mapper
				// in InitializeColumns writes the field directly.
				setFieldIfDifferent( ref _zipcode, value, "zipcode" );
			}
		}

		public string vrstate {
			get {
				return _vrstate;
			}
			set {
				setFieldIfDifferent( ref _vrstate, value, "vrstate" );
			}
		}

		public string vrcity {
			get {
				return _vrcity;
			}
			set {
				setFieldIfDifferent( ref _vrcity, value, "vrcity" );
			}
		}

		public static string TableName {
			get {
				// Caches the class name, which is the same text as the zipcodelookup table name in
				// initTableDef.
				if ( _tableName == null ) { _tableName = typeof( zipcodelookup ).Name; }
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			builder.SetMapAction( objectMapper => {
				objectMapper.MapColumn( ref _zipcode, Columns.ZIPCODE );
				objectMapper.MapColumn( ref _vrstate, Columns.VRSTATE );
				objectMapper.MapColumn( ref _vrcity, Columns.VRCITY );
			 } );
		}

		public override void SetMaxnumKey( string dataSourceName ) {	}

		public override bool UseNonStandardKeyGeneration { get { return false;} }

		internal static TableDefinition initTableDef() {
			// A zipcode longer than 10 characters, for example a 12-character value, exceeds its
			// declared fixed length. The table sits in DbSpace.dranerel_default with an empty
			// index array.
			return new TableDefinition( "zipcodelookup", new[] { new ColumnDefinition( "zipcode", DataType.StringFixedLength, 10L ){ Property = "_zipcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "vrstate", DataType.StringFixedLength, 50L ){ Property = "_vrstate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "vrcity", DataType.StringFixedLength, 50L ){ Property = "_vrcity", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } }, new IndexDefinition[0], DbSpace.dranerel_default, typeof( zipcodelookup ), "dranerel" );
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
