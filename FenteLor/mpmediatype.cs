using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Auto-generated class for the mpmediatype table.
	/// </summary>
	[Serializable]
	public sealed class mpmediatype : DataObject
	{
		#region Data Members
		/// <summary>
		/// This is the primary key. It stays 0 until SetMaxnumKey or a load fills it.
		/// </summary>
		private long _mpmediatypenum;
		/// <summary>
		/// This starts at the shared default string rather than null.
		/// </summary>
		private string _mpmediatypename = Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum;
		/// <summary>
		/// Contains the name of the table for this object.
		/// </summary>
		private static string _tableName;
		#endregion
		#region Overridden Methods

		/// <summary>
		/// All instances share the one static definition built by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion
		#region Properties

		/// <summary>
		/// media type number
		///Primary Key
		/// </summary>
		public long mpmediatypenum
		{
			get => _mpmediatypenum;
			// Setting the value through setFieldIfDifferent records the change, so the column is
			// included when the row is saved.
			set => setFieldIfDifferent(ref _mpmediatypenum, value, nameof(mpmediatypenum));
		}

		/// <summary>
		/// media type name
		/// Max 50 chars.
		/// </summary>
		public string mpmediatypename
		{
			get => _mpmediatypename;
			set => setFieldIfDifferent(ref _mpmediatypename, value, nameof(mpmediatypename));
		}

		/// <summary>
		/// item type number
		/// </summary>
		public long itemtypenum
		{
			get => _itemtypenum;
			set => setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
		}

		/// <summary>
		/// The name of the table for this object.
		/// </summary>
		public static string TableName =>
			_tableName ?? (_tableName = nameof(mpmediatype));

		#endregion
		#region Column Definitions
		public static class Columns
		{
			/// <summary>
			/// Queryable reference for the mpmediatypenum field.
			/// </summary>
			public static readonly IntegerColumn MPMEDIATYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPMEDIATYPENUM, _tableDef);
			/// <summary>
			/// Queryable reference for the mpmediatypename field.
			/// </summary>
			public static readonly CharColumn MPMEDIATYPENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.MPMEDIATYPENAME, _tableDef);
			/// <summary>
			/// Queryable reference for the itemtypenum field.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
			/// <summary>
			/// Reference for all columns of this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				MPMEDIATYPENUM,
				MPMEDIATYPENAME,
				ITEMTYPENUM
			);
		}
		public static class ColumnNames
		{
			public const string MPMEDIATYPENUM = "mpmediatypenum";
			public const string MPMEDIATYPENAME = "mpmediatypename";
			public const string ITEMTYPENUM = "itemtypenum";
		}
		#endregion
		#region Column Initializing
		/// <summary>
		/// Loading writes straight into the backing fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn
				(
					ref _mpmediatypenum,
					Columns.MPMEDIATYPENUM
				);
				objectMapper.MapColumn
				(
					ref _mpmediatypename,
					Columns.MPMEDIATYPENAME
				);
				objectMapper.MapColumn
				(
					ref _itemtypenum,
					Columns.ITEMTYPENUM
				);
			});
		}
		#endregion
		#region MaxnumKey Data
		/// <summary>
		/// Sets the MaxnumKey fields for this table.
		/// </summary>
		/// <param name="dataSourceName">
		/// The name of the data source used to update the MaxnumKey value.
		/// </param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A key that is already set is kept, and
			// repeated calls draw nothing more from the counter.
			if (mpmediatypenum == 0)
			{
				// This uses the media type counter, which is separate from the media file counter.
				mpmediatypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPMediaTypeNum);
			}
		}

		/// <summary>
		/// False keeps this table on the standard path, where SetMaxnumKey supplies the key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion
		#region Table Definitions

		/// <summary>
		/// This is rebuilt when the type loads and is not serialized.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition mpmediatypenum = new Meldanix.Data.ColumnDefinition(ColumnNames.MPMEDIATYPENUM, DataType.INTEGER);
			mpmediatypenum.Property = "_mpmediatypenum";
			// This column is primary but not identity, so its value comes only from SetMaxnumKey
			// or from the caller.
			mpmediatypenum.IsPrimary = true;
			mpmediatypenum.IsIdentity = false;
			mpmediatypenum.MaxNumKey = 866;

			// The CHAR column holds at most 50 characters, the same limit the property comment
			// gives.
			ColumnDefinition mpmediatypename = new Meldanix.Data.ColumnDefinition(ColumnNames.MPMEDIATYPENAME, DataType.CHAR, 50L);
			mpmediatypename.Property = "_mpmediatypename";
			mpmediatypename.IsPrimary = false;
			mpmediatypename.IsIdentity = false;
			mpmediatypename.MaxNumKey = 0;

			ColumnDefinition itemtypenum = new Meldanix.Data.ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.INTEGER);
			itemtypenum.Property = "_itemtypenum";
			itemtypenum.IsPrimary = false;
			itemtypenum.IsIdentity = false;
			itemtypenum.MaxNumKey = 0;

			// This unique index rejects duplicate type numbers. Unlike the media file tables, it
			// lives in the REFERENCE storage area.
			IndexDefinition mpmediatype1 = new Meldanix.Data.IndexDefinition("mpmediatype1", new Meldanix.Data.ColumnDefinition[] { mpmediatypenum }, DbSpace.REFERENCE);
			mpmediatype1.IsUnique = true;

			// The table uses the REFERENCE storage area, the same as its index.
			return new Meldanix.Data.TableDefinition
			(nameof(mpmediatype), new Meldanix.Data.ColumnDefinition[] {
				mpmediatypenum,
				mpmediatypename,
				itemtypenum
				},
			new Meldanix.Data.IndexDefinition[] {
				mpmediatype1
				},
			DbSpace.REFERENCE, typeof(mpmediatype), "dranerel");
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public mpmediatype() : base()
		{
		}
		#endregion
	}
}
