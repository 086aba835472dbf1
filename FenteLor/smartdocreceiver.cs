using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{

	/// <summary>
	/// This is the class for the smartdocreceiver table.
	/// </summary>
	[Serializable]
	public sealed class smartdocreceiver : DataObject
	{
		/// <summary>
		/// receiverid is the only primary column, so there is one row per receiver.
		/// </summary>
		private long _receiverid;
		private long _controlitnum;
		private long _primarykeytypenum;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long receiverid
		{
			get { return _receiverid;}
			set
			{
				setFieldIfDifferent( ref _receiverid, value, "receiverid" );
			}
		}
		public long controlitnum
		{
			get { return _controlitnum;}
			set
			{
				setFieldIfDifferent( ref _controlitnum, value, "controlitnum" );
			}
		}
		public long primarykeytypenum
		{
			get { return _primarykeytypenum;}
			set
			{
				setFieldIfDifferent( ref _primarykeytypenum, value, "primarykeytypenum" );
			}
		}


		/// <summary>
		/// The name of the table
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = nameof(smartdocreceiver);
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Creates the table column objects.
		/// Use the SetMapAction method to specify what column each column object represents.
		/// This should be called at the time of construction. This method is for use by derived classes only
		/// and should not be used within a construct
		/// </summary>
		/// <param name="builder">The object used for building the column objects.</param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _receiverid, Columns.RECEIVERID );
				objectMapper.MapColumn( ref _controlitnum, Columns.CONTROLITNUM );
				objectMapper.MapColumn( ref _primarykeytypenum, Columns.PRIMARYKEYTYPENUM );
			} );
		}

		/// <summary>
		/// Docs inherited from TableObject.SetMaxnumKey
		/// </summary>
		/// <param name="dataSourceName">The Oracle database link name for this table.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			return;
		}

		/// <summary>
		/// tells whether uses non standard key gen
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Defines the table: name , columns and primary index.
		/// </summary>
		internal static  TableDefinition initTableDef()
		{
			// This is the sole primary column. The other import tables use receiverid as the first
			// part of their own keys.
			ColumnDefinition receiveridCol = new ColumnDefinition( nameof(receiverid),DataType.Integer );
			receiveridCol.Property = nameof(_receiverid);
			receiveridCol.IsPrimary = true;
			receiveridCol.IsIdentity = false;
			receiveridCol.MaxNumKey = 0;



			ColumnDefinition controlitnumCol = new ColumnDefinition( nameof(controlitnum),DataType.Integer );
			controlitnumCol.Property = nameof(_controlitnum);
			controlitnumCol.IsPrimary = false;
			controlitnumCol.IsIdentity = false;
			controlitnumCol.MaxNumKey = 0;



			ColumnDefinition primarykeytypenumCol = new ColumnDefinition( nameof(primarykeytypenum),DataType.Integer );
			primarykeytypenumCol.Property = nameof(_primarykeytypenum);
			primarykeytypenumCol.IsPrimary = false;
			primarykeytypenumCol.IsIdentity = false;
			primarykeytypenumCol.MaxNumKey = 0;

			// This index repeats the single primary column receiverid and is not marked unique.
			IndexDefinition smartdocreceiver1IndexDef = new IndexDefinition( "smartdocreceiver1",
				receiveridCol );
			IndexDefinition[] indexes = new IndexDefinition[1] { smartdocreceiver1IndexDef };

			TableDefinition tDef = new TableDefinition( nameof(smartdocreceiver),
				new ColumnDefinition[] { receiveridCol, controlitnumCol, primarykeytypenumCol },
				indexes, DbSpace.None, typeof( smartdocreceiver ),
			// Owned by the dranerel schema.
				"dranerel" );

			return tDef;
		} // End of initTableDef()

	
		/// <summary>
		/// Table definition that contains all the columns, indexes, and owner and data space for the table
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Static class to contain columns specific to the table.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RECEIVERID =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RECEIVERID, _tableDef );
			public static readonly IntegerColumn CONTROLITNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONTROLITNUM, _tableDef );
			public static readonly IntegerColumn PRIMARYKEYTYPENUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.PRIMARYKEYTYPENUM, _tableDef );
			public static readonly AllColumns All =
				DatabaseColumn.Create( RECEIVERID, CONTROLITNUM, PRIMARYKEYTYPENUM );
		}
		/// <summary>
		/// Constant strings of column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string RECEIVERID = "receiverid";
			public const string CONTROLITNUM = "controlitnum";
			public const string PRIMARYKEYTYPENUM = "primarykeytypenum";
		}	}
}
