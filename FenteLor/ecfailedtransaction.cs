/*
 * Maps rows of the ecfailedtransaction table. Each row pairs a generated failedtxnnum key with an
 * ecpurchasenum and a reasonfailed text of up to 250 characters. initTableDef builds the shared
 * definition that the Columns descriptors are created against. InitializeColumns binds the three
 * backing fields to them, and SetMaxnumKey fills failedtxnnum from a key generator while it is
 * zero.
 */
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed partial class ecfailedtransaction : Meldanix.Data.DataObject {
		#region Auto-generated
		#region Table definition
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region Column DatabaseColumn declarations
		/// <summary>
		/// Descriptors are created against _tableDef, which static initialization assigns before
		/// Columns is first read. All keeps the same order as the column definitions.
		/// </summary>
		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn FAILEDTXNNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("failedtxnnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ECPURCHASENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecpurchasenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn REASONFAILED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reasonfailed", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FAILEDTXNNUM,ECPURCHASENUM,REASONFAILED });
		}
		#endregion

		#region Column Names declarations
		public static class ColumnNames {
			public const string FAILEDTXNNUM = "failedtxnnum";
			public const string ECPURCHASENUM = "ecpurchasenum";
			public const string REASONFAILED = "reasonfailed";
		}
		#endregion
		#endregion

		#region Class properties
		private long _failedtxnnum;
		public long failedtxnnum {
			get { return _failedtxnnum; }
			set { base.setFieldIfDifferent<long>(ref _failedtxnnum, value, "failedtxnnum"); }
		}

		private long _ecpurchasenum;
		public long ecpurchasenum {
			get { return _ecpurchasenum; }
			set { base.setFieldIfDifferent<long>(ref _ecpurchasenum, value, "ecpurchasenum"); }
		}

		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_STRING rather than null; its column allows 250
		/// characters.
		/// </summary>
		private string _reasonfailed = Default.ONBASE_DEFAULT_STRING;
		public string reasonfailed {
			get { return _reasonfailed; }
			set { base.setFieldIfDifferent<string>(ref _reasonfailed, value, "reasonfailed"); }
		}
		#endregion

		#region TableName property
		private static string _tableName = null;

		/// <summary>
		/// Gets the name of the table that this data object maps to.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(ecfailedtransaction).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Mapper methods
		/// <summary>
		/// Binds each backing field by ref, in column order, so the mapper reads and writes the
		/// fields without going through the setters.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _failedtxnnum, ecfailedtransaction.Columns.FAILEDTXNNUM);
				objectMapper.MapColumn(ref _ecpurchasenum, ecfailedtransaction.Columns.ECPURCHASENUM);
				objectMapper.MapColumn(ref _reasonfailed, ecfailedtransaction.Columns.REASONFAILED);
			});
		}
		/// <summary>
		/// Only failedtxnnum is generated here. ecpurchasenum, which is also flagged primary, stays
		/// 0 unless a caller sets it or the mapper loads it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (failedtxnnum == 0) {
				// The value comes from the counter named by LegacyKeys.FailedTxnNum for the given
				// data source, and it is assigned through the property setter.
				this.failedtxnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FailedTxnNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		#endregion

		#region Table initialization
		internal static Meldanix.Data.TableDefinition initTableDef() {
			var columnDefs = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("failedtxnnum", Meldanix.Data.DataType.Integer) {
               // Both this column and ecpurchasenum carry IsPrimary, so the definition has a
               // two-column key. Only this column has a non-zero MaxNumKey.
               Property="_failedtxnnum",
					IsPrimary=true,
					IsIdentity=false,
               MaxNumKey=484
				},

				new Meldanix.Data.ColumnDefinition("ecpurchasenum", Meldanix.Data.DataType.Integer) {
               Property="_ecpurchasenum",
					IsPrimary=true,
					IsIdentity=false,
               MaxNumKey=0
				},

				new Meldanix.Data.ColumnDefinition("reasonfailed", Meldanix.Data.DataType.Char, 250) {
               Property="_reasonfailed",
					IsPrimary=false,
					IsIdentity=false,
               MaxNumKey=0
				}};
			// The index covers columnDefs[1], ecpurchasenum, and is not unique, so several failed
			// rows may share one ecpurchasenum value. The index and the table are both placed in
			// DbSpace.Index.
			var indexDefs = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition(indexName: "ecfailedtransaction1", columns: new Meldanix.Data.ColumnDefinition[] {columnDefs[1]}) {
               IsUnique=false,
               DbSpace=Meldanix.Data.DbSpace.Index
					}
			};
			return new Meldanix.Data.TableDefinition(tableName: "ecfailedtransaction", columns: columnDefs, indexes: indexDefs, dbspace: Meldanix.Data.DbSpace.Index, dataObjectType: typeof(ecfailedtransaction), schemaName: "dranerel");
		}
		#endregion
		#endregion
	}
	
}
