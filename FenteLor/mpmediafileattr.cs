using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Auto-generated class for the mpmediafileattr table.
	/// </summary>
	[Serializable]
	public sealed class mpmediafileattr : DataObject
	{
		#region Data Members
		/// <summary>
		/// This table has no primary key. The index on this column is not unique, so one media file
		/// may have any number of attribute rows.
		/// </summary>
		private long _mpmediafilenum;
		private long _mpattrtype;
		/// <summary>
		/// This starts at the shared default string rather than null.
		/// </summary>
		private string _mpattrvalue = Default.ONBASE_DEFAULT_STRING;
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
		/// media file number
		/// </summary>
		public long mpmediafilenum
		{
			get => _mpmediafilenum;
			// Setting the value through setFieldIfDifferent records the change, so the column is
			// included when the row is saved.
			set => setFieldIfDifferent(ref _mpmediafilenum, value, nameof(mpmediafilenum));
		}

		/// <summary>
		/// media file attribute type
		/// </summary>
		public long mpattrtype
		{
			get => _mpattrtype;
			set => setFieldIfDifferent(ref _mpattrtype, value, nameof(mpattrtype));
		}

		/// <summary>
		/// media file attribute value
		/// Max 50 chars.
		/// </summary>
		public string mpattrvalue
		{
			get => _mpattrvalue;
			set => setFieldIfDifferent(ref _mpattrvalue, value, nameof(mpattrvalue));
		}

		/// <summary>
		/// The name of the table for this object.
		/// </summary>
		public static string TableName =>
			_tableName ?? (_tableName = nameof(mpmediafileattr));

		#endregion
		#region Column Definitions
		public static class Columns
		{
			/// <summary>
			/// Queryable reference for the mpmediafilenum field.
			/// </summary>
			public static readonly IntegerColumn MPMEDIAFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPMEDIAFILENUM, _tableDef);
			/// <summary>
			/// Queryable reference for the mpattrtype field.
			/// </summary>
			public static readonly IntegerColumn MPATTRTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPATTRTYPE, _tableDef);
			/// <summary>
			/// Queryable reference for the mpattrvalue field.
			/// </summary>
			public static readonly CharColumn MPATTRVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.MPATTRVALUE, _tableDef);
			/// <summary>
			/// Reference for all columns of this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				MPMEDIAFILENUM,
				MPATTRTYPE,
				MPATTRVALUE
			);
		}
		public static class ColumnNames
		{
			public const string MPMEDIAFILENUM = "mpmediafilenum";
			public const string MPATTRTYPE = "mpattrtype";
			public const string MPATTRVALUE = "mpattrvalue";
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
					ref _mpmediafilenum,
					Columns.MPMEDIAFILENUM
				);
				objectMapper.MapColumn
				(
					ref _mpattrtype,
					Columns.MPATTRTYPE
				);
				objectMapper.MapColumn
				(
					ref _mpattrvalue,
					Columns.MPATTRVALUE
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
		}

		/// <summary>
		/// There is no key to generate, so the standard path is kept.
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
			// Nothing in this table is primary and no MaxNumKey is set. That is why SetMaxnumKey
			// above is empty and never assigns a key.
			ColumnDefinition mpmediafilenum = new Meldanix.Data.ColumnDefinition(ColumnNames.MPMEDIAFILENUM, DataType.INTEGER);
			mpmediafilenum.Property = "_mpmediafilenum";
			mpmediafilenum.IsPrimary = false;
			mpmediafilenum.IsIdentity = false;
			mpmediafilenum.MaxNumKey = 0;

			ColumnDefinition mpattrtype = new Meldanix.Data.ColumnDefinition(ColumnNames.MPATTRTYPE, DataType.INTEGER);
			mpattrtype.Property = "_mpattrtype";
			mpattrtype.IsPrimary = false;
			mpattrtype.IsIdentity = false;
			mpattrtype.MaxNumKey = 0;

			// The CHAR column holds at most 50 characters, the same limit the property comment
			// gives.
			ColumnDefinition mpattrvalue = new Meldanix.Data.ColumnDefinition(ColumnNames.MPATTRVALUE, DataType.CHAR, 50L);
			mpattrvalue.Property = "_mpattrvalue";
			mpattrvalue.IsPrimary = false;
			mpattrvalue.IsIdentity = false;
			mpattrvalue.MaxNumKey = 0;

			// This index is not unique and covers only mpmediafilenum. Lookups of all attributes
			// for one file go through it.
			IndexDefinition mpmediafileattr1 = new Meldanix.Data.IndexDefinition("mpmediafileattr1", new Meldanix.Data.ColumnDefinition[] { mpmediafilenum }, DbSpace.INTERNAL);

			return new Meldanix.Data.TableDefinition
			(nameof(mpmediafileattr), new Meldanix.Data.ColumnDefinition[] {
				mpmediafilenum,
				mpattrtype,
				mpattrvalue
				},
			new Meldanix.Data.IndexDefinition[] {
				mpmediafileattr1
				},
			DbSpace.INTERNAL, typeof(mpmediafileattr), "dranerel");
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public mpmediafileattr() : base()
		{
		}
		#endregion
	}
}
