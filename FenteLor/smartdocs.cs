using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{

	/// <summary>
	/// This is the class for the smartdocs table.
	/// </summary>
	[Serializable]
	public sealed class smartdocs : DataObject
	{
		/// <summary>
		/// The primary key is receiverid plus itemtypenum, so a receiver maps each item type at
		/// most once.
		/// </summary>
		private long _receiverid;
		private long _itemtypenum;
		private string _extdoctype = Default.ONBASE_DEFAULT_STRING;
		private string _docdescription = Default.ONBASE_DEFAULT_STRING;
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
		public long itemtypenum
		{
			get { return _itemtypenum;}
			set
			{
				setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" );
			}
		}
		/// <summary>
		/// The column is 50 characters, the same width as docdescription.
		/// </summary>
		public string extdoctype
		{
			get { return _extdoctype;}
			set
			{
				setFieldIfDifferent( ref _extdoctype, value, "extdoctype" );
			}
		}
		public string docdescription
		{
			get { return _docdescription;}
			set
			{
				setFieldIfDifferent( ref _docdescription, value, "docdescription" );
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
					_tableName = nameof(smartdocs);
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
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _extdoctype, Columns.EXTDOCTYPE );
				objectMapper.MapColumn( ref _docdescription, Columns.DOCDESCRIPTION );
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
			ColumnDefinition receiveridCol = new ColumnDefinition( nameof(receiverid),DataType.Integer );
			receiveridCol.Property = nameof(_receiverid);
			receiveridCol.IsPrimary = true;
			receiveridCol.IsIdentity = false;
			receiveridCol.MaxNumKey = 0;



			// This is the second primary column. Without it a receiver could hold only a single
			// document type.
			ColumnDefinition itemtypenumCol = new ColumnDefinition( nameof(itemtypenum),DataType.Integer );
			itemtypenumCol.Property = nameof(_itemtypenum);
			itemtypenumCol.IsPrimary = true;
			itemtypenumCol.IsIdentity = false;
			itemtypenumCol.MaxNumKey = 0;



			ColumnDefinition extdoctypeCol = new ColumnDefinition( nameof(extdoctype),DataType.Char,50 );
			extdoctypeCol.Property = nameof(_extdoctype);
			extdoctypeCol.IsPrimary = false;
			extdoctypeCol.IsIdentity = false;
			extdoctypeCol.MaxNumKey = 0;



			ColumnDefinition docdescriptionCol = new ColumnDefinition( nameof(docdescription),DataType.Char,50 );
			docdescriptionCol.Property = nameof(_docdescription);
			docdescriptionCol.IsPrimary = false;
			docdescriptionCol.IsIdentity = false;
			docdescriptionCol.MaxNumKey = 0;

			// The index covers receiverid alone, for lookups by receiver. It is not marked unique,
			// since the two-column primary key enforces uniqueness.
			IndexDefinition smartdocs1IndexDef = new IndexDefinition( "smartdocs1",
				receiveridCol );
			IndexDefinition[] indexes = new IndexDefinition[1] { smartdocs1IndexDef };

			TableDefinition tDef = new TableDefinition( nameof(smartdocs),
				new ColumnDefinition[] { receiveridCol, itemtypenumCol, extdoctypeCol, docdescriptionCol },
				indexes, DbSpace.None, typeof( smartdocs ),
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
			public static readonly IntegerColumn ITEMTYPENUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
			public static readonly CharColumn EXTDOCTYPE =
				DatabaseColumn.Create<CharColumn>( ColumnNames.EXTDOCTYPE, _tableDef );
			public static readonly CharColumn DOCDESCRIPTION =
				DatabaseColumn.Create<CharColumn>( ColumnNames.DOCDESCRIPTION, _tableDef );
			public static readonly AllColumns All =
				DatabaseColumn.Create( RECEIVERID, ITEMTYPENUM, EXTDOCTYPE, DOCDESCRIPTION );
		}
		/// <summary>
		/// Constant strings of column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string RECEIVERID = "receiverid";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string EXTDOCTYPE = "extdoctype";
			public const string DOCDESCRIPTION = "docdescription";
		}
	}
}
