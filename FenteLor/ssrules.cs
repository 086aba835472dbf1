using System;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// DataObject class for ssrules table
	/// <p>
	/// PersistenceBroker Repository Descriptor Entry
	/// <![CDATA[
	///   <class-descriptor classname="FenteLor.ssrules"
	///                     table="ssrules">
	///     <field-descriptor name="subscriptionnum"
	///                       column="subscriptionnum"
	///                       jdbc-type="BIGINT"
	///                       primarykey="true"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="keytypenum"
	///                       column="keytypenum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="keycompare"
	///                       column="keycompare"
	///                       jdbc-type="CHAR"
	///                       length="255"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="booleanop"
	///                       column="booleanop"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="connector"
	///                       column="connector"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="seqnum"
	///                       column="seqnum"
	///                       jdbc-type="BIGINT"
	///                       primarykey="true"
	///                       nullable="false"
	///     />
	///   </class-descriptor>
	/// ]]>
	/// </p>
	/// </summary>
	[Serializable]
	public sealed class ssrules : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Built once per type in the static initializer and shared by the Columns fields below.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private long _subscriptionnum;
		private long _keytypenum;
		/// <summary>
		/// The comparison text starts as the shared default string rather than null.
		/// </summary>
		private string _keycompare = Common.Default.ONBASE_DEFAULT_STRING;
		private long _booleanop;
		private long _connector;
		private long _seqnum;
		private static string _tableName;
		
		/// <summary>
		/// More efficient version of GetTableDefinition which is required to build a DataObject
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// This is a primary key.
		/// </summary>
		public long subscriptionnum
		{
			get
			{
				return this._subscriptionnum;
			}
			set
			{
				// subscriptionnum is one half of a two-column primary key; on its own it does not
				// identify a row.
				setFieldIfDifferent(ref _subscriptionnum, value, "subscriptionnum");
			}
		}

		public long keytypenum
		{
			get
			{
				return this._keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}

		public string keycompare
		{
			get
			{
				return this._keycompare;
			}
			set
			{
				setFieldIfDifferent(ref _keycompare, value, "keycompare");
			}
		}

		public long booleanop
		{
			get
			{
				return this._booleanop;
			}
			set
			{
				setFieldIfDifferent(ref _booleanop, value, "booleanop");
			}
		}

		public long connector
		{
			get
			{
				return this._connector;
			}
			set
			{
				setFieldIfDifferent(ref _connector, value, "connector");
			}
		}

		/// <summary>
		/// This is a primary key.
		/// </summary>
		public long seqnum
		{
			get
			{
				return this._seqnum;
			}
			set
			{
				// seqnum is the other half of the primary key, so each comparison rule of a
				// subscription needs its own seqnum; a repeated pair names the same row.
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		/// <summary>This string specifies the table name used when the parent schema object was mapped to a database table.</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(ssrules).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Overriden for performance
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Fields are bound by reference, so loaded values skip setFieldIfDifferent and are not
			// marked as changed.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._subscriptionnum, Columns.SUBSCRIPTIONNUM);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._keycompare, Columns.KEYCOMPARE);
				objectMapper.MapColumn(ref this._booleanop, Columns.BOOLEANOP);
				objectMapper.MapColumn(ref this._connector, Columns.CONNECTOR);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
			});
		}

		/// <summary>Tries to generate a key if this instance requires one</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration 
		{
			// Returning false keeps the standard path, which for this table generates nothing
			// because SetMaxnumKey is empty.
			get{ return false ;}
		}

		internal static TableDefinition initTableDef()
		{
			// Two columns are marked IsPrimary, giving a composite key; colDefs[0] and colDefs[5]
			// are referenced by position in the index below.
			var colDefs = new[]
				{
					new ColumnDefinition("subscriptionnum", DataType.Long) {Property = "_subscriptionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("keytypenum", DataType.Long) {Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("keycompare", DataType.Char, 255) {Property = "_keycompare", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("booleanop", DataType.Long) {Property = "_booleanop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("connector", DataType.Long) {Property = "_connector", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("seqnum", DataType.Long) {Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				};

			// The single index covers subscriptionnum then seqnum, matching the composite key, so
			// the rules of one subscription can be read in seqnum order.
			var idxDefs = new[]
				{
					new IndexDefinition("ssrules1", new[] { colDefs[0], colDefs[5]},DbSpace.MeldanixIndex)
				};

			return new TableDefinition("ssrules", colDefs, idxDefs, DbSpace.MeldanixIndex, typeof(ssrules), "dranerel");
		}


		/// <summary>Simple default Constructor</summary>
		public ssrules()
			: base()
		{
		}

		/// <summary>
		/// SQL Helper Fields (not properties)
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SUBSCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("subscriptionnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn KEYCOMPARE = DatabaseColumn.Create<CharColumn>("keycompare", _tableDef);
			public static readonly IntegerColumn BOOLEANOP = DatabaseColumn.Create<IntegerColumn>("booleanop", _tableDef);
			public static readonly IntegerColumn CONNECTOR = DatabaseColumn.Create<IntegerColumn>("connector", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			/// <summary>
			/// All follows the field order of the map action, ending with seqnum.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				SUBSCRIPTIONNUM,
				KEYTYPENUM,
				KEYCOMPARE,
				BOOLEANOP,
				CONNECTOR,
				SEQNUM
			);
		}

		/// <summary>
		/// SQL Helper String only Fields (not properties)
		/// </summary>
		public static class ColumnNames
		{
			public const string SUBSCRIPTIONNUM = "subscriptionnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYCOMPARE = "keycompare";
			public const string BOOLEANOP = "booleanop";
			public const string CONNECTOR = "connector";
			public const string SEQNUM = "seqnum";
		}

	}
}
