using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// High level representation of a record in the ssacctxwebintsettings table
	/// </summary>
	[Serializable]
	public sealed class ssacctxwebintsettings : DataObject
	{
		#region Private Fields
		
		private long  _ssaccountnum;
		private long  _webintsettingsnum;
		private static string _tableName;
		#endregion
		
		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// TableDefinition for caching
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Builds the definition of the ssacctxwebintsettings table with its columns and index.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			// This table holds only the two key columns that link an account to a web integration
			// settings record; neither key is generated, so both must be set by the caller.
			columns[0] = new ColumnDefinition( "ssaccountnum", DataType.Integer ) { Property = "_ssaccountnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			columns[1] = new ColumnDefinition( "webintsettingsnum", DataType.Integer ) { Property = "_webintsettingsnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };

			// The unique index lists webintsettingsnum before ssaccountnum, the reverse of the
			// column order, which suits lookups by settings number; uniqueness still applies to
			// the pair.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition( "ssacctxwebintsettings1", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.Default ) { IsUnique = true },
			};

			// The table name is given literally and must stay equal to the class name that
			// TableName returns.
			return new TableDefinition( "ssacctxwebintsettings", columns, indexes, DbSpace.Default, typeof(ssacctxwebintsettings), "dranerel" );
		}
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Key property
		/// </summary>
		public long ssaccountnum
		{
			get
			{
				return _ssaccountnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ssaccountnum, value, "ssaccountnum");
			}
		}
		/// <summary>
		/// Key property
		/// </summary>
		public long webintsettingsnum
		{
			get
			{
				return _webintsettingsnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _webintsettingsnum, value, "webintsettingsnum");
			}
		}

		/// <summary>
		/// The table that this data object works with
		/// </summary>
		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof(ssacctxwebintsettings).Name;
				}
				return _tableName;
			}
		}
		#endregion
		
		#region Column Definitions
		/// <summary>
		/// Columns available to be used with the ssacctxwebintsettings table.
		/// </summary>
		public static class Columns
		{
			#region Public Fields
			/// <summary>Takes the value of "ssaccountnum"</summary>
			public readonly static IntegerColumn SSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ssaccountnum", _tableDef);
			/// <summary>Takes the value of "webintsettingsnum"</summary>
			public readonly static IntegerColumn WEBINTSETTINGSNUM = DatabaseColumn.Create<IntegerColumn>("webintsettingsnum", _tableDef);

			/// <summary>
			/// Represents all the available columns of the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				SSACCOUNTNUM,
				WEBINTSETTINGSNUM,
			});
			#endregion
		}

		/// <summary>
		/// The names of the columns for the ssacctxwebintsettings table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>Represents the column "ssaccountnum"</summary>
			public const string SSACCOUNTNUM = "ssaccountnum";
			/// <summary>Represents the column "webintsettingsnum"</summary>
			public const string WEBINTSETTINGSNUM = "webintsettingsnum";
		}
		#endregion

		#region DataObject/Data Mapping Implementation
		/// <summary>
		/// See <see cref="DataObject.InitializeColumns"/> for description
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both fields are the key, so a row that maps either one wrongly points at a different
			// link.
			builder.SetMapAction( ( objectMapper ) => {
				objectMapper.MapColumn( ref _ssaccountnum, Columns.SSACCOUNTNUM );
				objectMapper.MapColumn( ref _webintsettingsnum, Columns.WEBINTSETTINGSNUM );
			});
		}
		#endregion

		#region Key Generation Implementation
		
		/// <summary>
		/// Sets the Primary key from the max num key.
		/// </summary>
		/// <param name="dataSourceName"></param>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
