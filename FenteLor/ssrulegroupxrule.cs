/*
 * Describes the ssrulegroupxrule table to the Meldanix.Data layer and holds one row as five
 * backing fields, four long and one string, in the same shape as ssrulegroup. initTableDef builds
 * the shared TableDefinition once, and Columns derives typed handles from it. InitializeColumns
 * binds the fields to those handles, setters route writes through setFieldIfDifferent, and
 * SetMaxnumKey fills ssrulenum from the legacy generator while it is zero. Its ssrulegroupnum
 * column has the same name as the primary key column of ssrulegroup.
 */
using System;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// DataObject class for ssrulegroupxrule table
	/// <p>
	/// PersistenceBroker Repository Descriptor Entry
	/// <![CDATA[
	///   <class-descriptor classname="FenteLor.ssrulegroupxrule"
	///                     table="ssrulegroupxrule">
	///     <field-descriptor name="ssrulenum"
	///                       column="ssrulenum"
	///                       jdbc-type="BIGINT"
	///                       primarykey="true"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssrulegroupnum"
	///                       column="ssrulegroupnum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssrulefieldnum"
	///                       column="ssrulefieldnum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssrulecompare"
	///                       column="ssrulecompare"
	///                       jdbc-type="CHAR"
	///                       length="250"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssruleoperator"
	///                       column="ssruleoperator"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///   </class-descriptor>
	/// ]]>
	/// </p>
	/// </summary>
	[Serializable]
	public sealed class ssrulegroupxrule : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Shared by every instance through GetTableDefinition and read by the initializers in the
		/// nested Columns class.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private long _ssrulenum;
		private long _ssrulegroupnum;
		private long _ssrulefieldnum;
		/// <summary>
		/// Starts at the shared default string rather than null. ssrulecompare is the only string
		/// column; its definition caps it at 250 characters, and the setter does no length check.
		/// </summary>
		private string _ssrulecompare = Common.Default.ONBASE_DEFAULT_STRING;
		private long _ssruleoperator;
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
		public long ssrulenum
		{
			get
			{
				return this._ssrulenum;
			}
			set
			{
				// The column name string passed with each field must stay equal to the name in
				// initTableDef and ColumnNames.
				setFieldIfDifferent(ref _ssrulenum, value, "ssrulenum");
			}
		}

		public long ssrulegroupnum
		{
			get
			{
				return this._ssrulegroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _ssrulegroupnum, value, "ssrulegroupnum");
			}
		}

		public long ssrulefieldnum
		{
			get
			{
				return this._ssrulefieldnum;
			}
			set
			{
				setFieldIfDifferent(ref _ssrulefieldnum, value, "ssrulefieldnum");
			}
		}

		public string ssrulecompare
		{
			get
			{
				return this._ssrulecompare;
			}
			set
			{
				setFieldIfDifferent(ref _ssrulecompare, value, "ssrulecompare");
			}
		}

		public long ssruleoperator
		{
			get
			{
				return this._ssruleoperator;
			}
			set
			{
				setFieldIfDifferent(ref _ssruleoperator, value, "ssruleoperator");
			}
		}

		/// <summary>This string specifies the table name used when the parent schema object was mapped to a database table.</summary>
		public static string TableName
		{
			get
			{
				// Set lazily to the class name, "ssrulegroupxrule", the same text initTableDef
				// passes as the table name. A race on the first read only assigns the same string
				// twice.
				if (_tableName == null)
				{
					_tableName = typeof(ssrulegroupxrule).Name;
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
			// Fields are bound by reference in colDefs order, so the mapper writes them directly
			// without calling the property setters.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._ssrulenum, Columns.SSRULENUM);
				objectMapper.MapColumn(ref this._ssrulegroupnum, Columns.SSRULEGROUPNUM);
				objectMapper.MapColumn(ref this._ssrulefieldnum, Columns.SSRULEFIELDNUM);
				objectMapper.MapColumn(ref this._ssrulecompare, Columns.SSRULECOMPARE);
				objectMapper.MapColumn(ref this._ssruleoperator, Columns.SSRULEOPERATOR);
			});
		}

		/// <summary>Tries to generate a key if this instance requires one</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet: a new rule with ssrulenum 0 receives a number generated for
			// dataSourceName under LegacyKeys.SSRule, while a loaded rule holding, say, 7 keeps
			// it. ssrulegroupnum is never generated here and is left to whatever the caller
			// assigns.
			if (ssrulenum == 0)
			{
				ssrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SSRule);
			}
		}

		public override bool UseNonStandardKeyGeneration 
		{
			get{ return false ;}
		}

		internal static TableDefinition initTableDef()
		{
			// Only the primary key ssrulenum has a nonzero MaxNumKey, and the index below refers
			// to these entries by array position.
			var colDefs = new[]
				{
					new ColumnDefinition("ssrulenum", DataType.Long) {Property = "_ssrulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 150},
					new ColumnDefinition("ssrulegroupnum", DataType.Long) {Property = "_ssrulegroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("ssrulefieldnum", DataType.Long) {Property = "_ssrulefieldnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("ssrulecompare", DataType.Char, 250) {Property = "_ssrulecompare", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("ssruleoperator", DataType.Long) {Property = "_ssruleoperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				};

			// The single index covers colDefs[1], which is ssrulegroupnum, not the primary key.
			// Moving that column within the array would change which column is indexed.
			var idxDefs = new[]
				{
					new IndexDefinition("ssrulegroupxrule1", new[] { colDefs[1]},DbSpace.MeldanixIndex)
				};

			// Unlike ssrulegroup, this table lists no separate index on its primary key column.
			return new TableDefinition("ssrulegroupxrule", colDefs, idxDefs, DbSpace.MeldanixIndex, typeof(ssrulegroupxrule), "dranerel");
		}


		/// <summary>Simple default Constructor</summary>
		public ssrulegroupxrule()
			: base()
		{
		}

		/// <summary>
		/// SQL Helper Fields (not properties)
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each handle is resolved by name against the shared _tableDef, and SSRULECOMPARE is
			/// the only CharColumn.
			/// </summary>
			public static readonly IntegerColumn SSRULENUM = DatabaseColumn.Create<IntegerColumn>("ssrulenum", _tableDef);
			public static readonly IntegerColumn SSRULEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("ssrulegroupnum", _tableDef);
			public static readonly IntegerColumn SSRULEFIELDNUM = DatabaseColumn.Create<IntegerColumn>("ssrulefieldnum", _tableDef);
			public static readonly CharColumn SSRULECOMPARE = DatabaseColumn.Create<CharColumn>("ssrulecompare", _tableDef);
			public static readonly IntegerColumn SSRULEOPERATOR = DatabaseColumn.Create<IntegerColumn>("ssruleoperator", _tableDef);

			/// <summary>
			/// Gathers all five handles in colDefs order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				SSRULENUM,
				SSRULEGROUPNUM,
				SSRULEFIELDNUM,
				SSRULECOMPARE,
				SSRULEOPERATOR
			);
		}

		/// <summary>
		/// SQL Helper String only Fields (not properties)
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time copies of the column names, which must match the strings in
			/// initTableDef.
			/// </summary>
			public const string SSRULENUM = "ssrulenum";
			public const string SSRULEGROUPNUM = "ssrulegroupnum";
			public const string SSRULEFIELDNUM = "ssrulefieldnum";
			public const string SSRULECOMPARE = "ssrulecompare";
			public const string SSRULEOPERATOR = "ssruleoperator";
		}

	}
}
