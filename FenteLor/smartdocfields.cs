using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{

	/// <summary>
	/// This is the class for the smartdocfields table.
	/// </summary>
	[Serializable]
	public sealed class smartdocfields : DataObject
	{
		/// <summary>
		/// receiverid, keyid and itemtypenum are the three primary columns. A row is unique only on
		/// all three together.
		/// </summary>
		private long _receiverid;
		private long _keyid;
		private long _itemtypenum;
		private long _systemkeynum;
		private string _fieldvalue = Default.ONBASE_DEFAULT_STRING;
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
		public long keyid
		{
			get { return _keyid;}
			set
			{
				setFieldIfDifferent( ref _keyid, value, "keyid" );
			}
		}
		public long itemtypenum
		{
			get { return _itemtypenum;}
			set
			{
				setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" );
			}
		}
		public long systemkeynum
		{
			get { return _systemkeynum;}
			set
			{
				setFieldIfDifferent( ref _systemkeynum, value, "systemkeynum" );
			}
		}
		/// <summary>
		/// Stored in a 250-character Char column, the widest text column of the import tables.
		/// </summary>
		public string fieldvalue
		{
			get { return _fieldvalue;}
			set
			{
				setFieldIfDifferent( ref _fieldvalue, value, "fieldvalue" );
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
					_tableName = nameof(smartdocfields);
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
				objectMapper.MapColumn( ref _keyid, Columns.KEYID );
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _systemkeynum, Columns.SYSTEMKEYNUM );
				objectMapper.MapColumn( ref _fieldvalue, Columns.FIELDVALUE );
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
			// Primary key part 1 of 3. The same receiver usually appears on many rows, one for
			// each keyid and itemtypenum.
			ColumnDefinition receiveridCol = new ColumnDefinition( nameof(receiverid),DataType.Integer );
			receiveridCol.Property = nameof(_receiverid);
			receiveridCol.IsPrimary = true;
			receiveridCol.IsIdentity = false;
			receiveridCol.MaxNumKey = 0;



			ColumnDefinition keyidCol = new ColumnDefinition( nameof(keyid),DataType.Integer );
			keyidCol.Property = nameof(_keyid);
			keyidCol.IsPrimary = true;
			keyidCol.IsIdentity = false;
			keyidCol.MaxNumKey = 0;



			ColumnDefinition itemtypenumCol = new ColumnDefinition( nameof(itemtypenum),DataType.Integer );
			itemtypenumCol.Property = nameof(_itemtypenum);
			itemtypenumCol.IsPrimary = true;
			itemtypenumCol.IsIdentity = false;
			itemtypenumCol.MaxNumKey = 0;



			// Not part of the primary key, so two rows may carry the same systemkeynum.
			ColumnDefinition systemkeynumCol = new ColumnDefinition( nameof(systemkeynum),DataType.Integer );
			systemkeynumCol.Property = nameof(_systemkeynum);
			systemkeynumCol.IsPrimary = false;
			systemkeynumCol.IsIdentity = false;
			systemkeynumCol.MaxNumKey = 0;



			ColumnDefinition fieldvalueCol = new ColumnDefinition( nameof(fieldvalue),DataType.Char,250 );
			fieldvalueCol.Property = nameof(_fieldvalue);
			fieldvalueCol.IsPrimary = false;
			fieldvalueCol.IsIdentity = false;
			fieldvalueCol.MaxNumKey = 0;

			// The index covers receiverid alone and is not marked unique; uniqueness comes from
			// the three primary columns. It serves lookups by receiver.
			IndexDefinition smartdocfields1IndexDef = new IndexDefinition( "smartdocfields1",
				receiveridCol );
			IndexDefinition[] indexes = new IndexDefinition[1] { smartdocfields1IndexDef };

			TableDefinition tDef = new TableDefinition( nameof(smartdocfields),
				new ColumnDefinition[] { receiveridCol, keyidCol, itemtypenumCol, systemkeynumCol, fieldvalueCol },
				indexes, DbSpace.None, typeof( smartdocfields ),
			// Owned by the dranerel schema, like the other tables here.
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
			public static readonly IntegerColumn KEYID =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.KEYID, _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
			public static readonly IntegerColumn SYSTEMKEYNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.SYSTEMKEYNUM, _tableDef );
			public static readonly CharColumn FIELDVALUE =
				DatabaseColumn.Create<CharColumn>( ColumnNames.FIELDVALUE, _tableDef );
			public static readonly AllColumns All =
				DatabaseColumn.Create( RECEIVERID, KEYID, ITEMTYPENUM, SYSTEMKEYNUM, FIELDVALUE );
		}
		/// <summary>
		/// Constant strings of column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string RECEIVERID = "receiverid";
			public const string KEYID = "keyid";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string SYSTEMKEYNUM = "systemkeynum";
			public const string FIELDVALUE = "fieldvalue";
		}
	}
}
