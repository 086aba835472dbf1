using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// High level representation of a record in the ssacctxsub table
	/// </summary>
	[Serializable]
	public sealed class ssacctxsub : DataObject
	{
		#region Private Fields
		
		/// <summary>
		/// Together with _subscriptionnum this forms the composite key; each field defaults to zero
		/// until it is set.
		/// </summary>
		private long  _ssaccountnum;
		private long  _subscriptionnum;
		private long  _seqnum;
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
		/// Builds the definition of the ssacctxsub table with its columns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Both key columns carry a MaxNumKey of 0 and SetMaxnumKey is empty, so the caller
			// must supply both key values before saving.
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition( "ssaccountnum", DataType.Integer ) { Property = "_ssaccountnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			columns[1] = new ColumnDefinition( "subscriptionnum", DataType.Integer ) { Property = "_subscriptionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			columns[2] = new ColumnDefinition( "seqnum", DataType.Integer ) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

			// No indexes are declared here, so the composite key on ssaccountnum and
			// subscriptionnum is the only constraint this definition gives; seqnum is not part of
			// the key.
			return new TableDefinition( "ssacctxsub", columns, new IndexDefinition[0], DbSpace.Default, typeof(ssacctxsub), "dranerel" );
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
		public long subscriptionnum
		{
			get
			{
				return _subscriptionnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _subscriptionnum, value, "subscriptionnum");
			}
		}
		/// <summary>
		/// seqnum property
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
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
					// Derived from the class name, which matches the literal table name passed to
					// TableDefinition above.
					_tableName = typeof(ssacctxsub).Name;
				}
				return _tableName;
			}
		}
		#endregion
		
		#region Column Definitions
		/// <summary>
		/// Columns available to be used with the ssacctxsub table.
		/// </summary>
		public static class Columns
		{
			#region Public Fields
			/// <summary>Takes the value of "ssaccountnum"</summary>
			public readonly static IntegerColumn SSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ssaccountnum", _tableDef);
			/// <summary>Takes the value of "subscriptionnum"</summary>
			public readonly static IntegerColumn SUBSCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("subscriptionnum", _tableDef);
			/// <summary>Takes the value of "seqnum"</summary>
			public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			/// <summary>
			/// Represents all the available columns of the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				SSACCOUNTNUM,
				SUBSCRIPTIONNUM,
				SEQNUM,
			});
			#endregion
		}

		/// <summary>
		/// The names of the columns for the ssacctxsub table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>Represents the column "ssaccountnum"</summary>
			public const string SSACCOUNTNUM = "ssaccountnum";
			/// <summary>Represents the column "subscriptionnum"</summary>
			public const string SUBSCRIPTIONNUM = "subscriptionnum";
			/// <summary>Represents the column "seqnum"</summary>
			public const string SEQNUM = "seqnum";
		}
		#endregion

		#region DataObject/Data Mapping Implementation
		/// <summary>
		/// See <see cref="DataObject.InitializeColumns"/> for description
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Only the three fields mapped here are read and written for this table.
			builder.SetMapAction( ( objectMapper ) => {
				objectMapper.MapColumn( ref _ssaccountnum, Columns.SSACCOUNTNUM );
				objectMapper.MapColumn( ref _subscriptionnum, Columns.SUBSCRIPTIONNUM );
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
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
