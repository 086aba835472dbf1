/*
 * Represents one row of the roirequestextitems table as a serializable DataObject holding four
 * Int64 values and one Decimal cost. The static initializer runs initTableDef once per type to
 * build the table definition. The nested Columns fields are created against that definition, and
 * InitializeColumns links each private field to its Columns entry by reference. Property setters
 * hand the new value and the column name to the base class helper instead of writing the field
 * themselves. Two columns, roirequestnum and roiextitemnum, are flagged primary and share the
 * table's single index.
 */
using System;
using Meldanix.Common;
using Meldanix.Data;

#pragma warning disable 162 // disable unreachable code warnings
namespace FenteLor
{
	[Serializable]
	public sealed class roirequestextitems : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Each typed column handle is built from _tableDef. Reading any of them first runs the
		/// outer type's static initializer, so _tableDef is already filled in. initTableDef must
		/// not read Columns, or these fields would be created while _tableDef is still null.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);
			public readonly static IntegerColumn ROIEXTITEMNUM = DatabaseColumn.Create<IntegerColumn>("roiextitemnum", _tableDef);
			public readonly static IntegerColumn ROIQUANTITY = DatabaseColumn.Create<IntegerColumn>("roiquantity", _tableDef);
			public readonly static CurrencyColumn ROICOST = DatabaseColumn.Create<CurrencyColumn>("roicost", _tableDef);
			public readonly static IntegerColumn CLERKUSERNUM = DatabaseColumn.Create<IntegerColumn>("clerkusernum", _tableDef);
			/// <summary>
			/// All lists the five columns in the same order as the colDefs array and the map
			/// action.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ROIREQUESTNUM, ROIEXTITEMNUM, ROIQUANTITY, ROICOST, CLERKUSERNUM});
		}
		
		/// <summary>
		/// Each constant repeats the literal given to ColumnDefinition, DatabaseColumn.Create and
		/// the property setter, so renaming a column means changing all four places.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQUESTNUM = "roirequestnum";
			public const string ROIEXTITEMNUM = "roiextitemnum";
			public const string ROIQUANTITY = "roiquantity";
			public const string ROICOST = "roicost";
			public const string CLERKUSERNUM = "clerkusernum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#region DataObject properties.
				
		public Int64 roirequestnum
		{
			get
			{
				return _roirequestnum;
			}
			set
			{
				// The setter passes the column's name, the same literal as in ColumnNames, to
				// setFieldIfDifferent rather than assigning _roirequestnum directly.
				setFieldIfDifferent<Int64>(ref  _roirequestnum, value, "roirequestnum");
			}
		}
		
		public Int64 roiextitemnum
		{
			get
			{
				return _roiextitemnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _roiextitemnum, value, "roiextitemnum");
			}
		}
		
		public Int64 roiquantity
		{
			get
			{
				return _roiquantity;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _roiquantity, value, "roiquantity");
			}
		}
		
		/// <summary>
		/// roicost is the only non-integer field: a Decimal backed by a CurrencyColumn and
		/// DataType.Currency.
		/// </summary>
		public Decimal roicost
		{
			get
			{
				return _roicost;
			}
			set
			{
				setFieldIfDifferent<Decimal>(ref  _roicost, value, "roicost");
			}
		}
		
		public Int64 clerkusernum
		{
			get
			{
				return _clerkusernum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _clerkusernum, value, "clerkusernum");
			}
		}
		
		#endregion
		
		//        ##################  Generated Code - Do not modify - Do not place custom code below ################
		#region STATIC PRIVATE
		
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Caches the CLR type name on first read; it equals the "roirequestextitems"
                // literal given to TableDefinition, but renaming the class would change only this
                // value.
                if (_tableName == null)
                { 
                    _tableName = typeof(roirequestextitems).Name;
                }
                return _tableName;
            }
        }

		#endregion

		#region Instance PRIVATE

		private Int64 _roirequestnum;
		private Int64 _roiextitemnum;
		private Int64 _roiquantity;
		private Decimal _roicost;
		private Int64 _clerkusernum;
		#endregion
		
		/// <summary>
		/// Registers one lambda that pairs each backing field with its Columns entry; passing the
		/// field by ref lets the mapper work on the field itself rather than a copy.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
		    builder.SetMapAction(((objectMapper) => {
						objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
						objectMapper.MapColumn(ref _roiextitemnum, Columns.ROIEXTITEMNUM);
						objectMapper.MapColumn(ref _roiquantity, Columns.ROIQUANTITY);
						objectMapper.MapColumn(ref _roicost, Columns.ROICOST);
						objectMapper.MapColumn(ref _clerkusernum, Columns.CLERKUSERNUM);

				}));
		}
				
				
		#region Max Key Support
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
				
		public override bool UseNonStandardKeyGeneration
		{
			get 
			{
				return false;
			}
		}
		#endregion
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[5];
			colDefs[0] = new ColumnDefinition("roirequestnum", DataType.Integer);
			colDefs[0].Property = "_roirequestnum";
			// Both roirequestnum (index 0) and roiextitemnum (index 1) have IsPrimary set, which
			// gives a two-column key; the other three columns are non-primary.
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
			colDefs[1] = new ColumnDefinition("roiextitemnum", DataType.Integer);
			colDefs[1].Property = "_roiextitemnum";
			colDefs[1].IsPrimary = true;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("roiquantity", DataType.Integer);
			colDefs[2].Property = "_roiquantity";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("roicost", DataType.Currency);
			colDefs[3].Property = "_roicost";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("clerkusernum", DataType.Integer);
			colDefs[4].Property = "_clerkusernum";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			// The only index, roirequestextitems1, covers the same two key columns in the order
			// roirequestnum, then roiextitemnum.
			indexDefs[0] = new IndexDefinition("roirequestextitems1",new ColumnDefinition[]{colDefs[0],colDefs[1]},DbSpace.Data);
			return new TableDefinition ("roirequestextitems",colDefs,indexDefs,DbSpace.Data,typeof(roirequestextitems),"dranerel");
		}

		public roirequestextitems() : base()
		{
			
		}
	}
}
#pragma warning restore
