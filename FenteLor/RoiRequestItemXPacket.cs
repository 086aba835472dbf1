/*
 * Represents one row of the roirequestitemxpacket table, three Int64 values, as a serializable
 * DataObject. It follows the pattern of the other row classes here: a static table definition
 * built once by initTableDef, typed Columns created against it, setters that go through
 * setFieldIfDifferent, and an InitializeColumns map that binds each private field by ref. Unlike
 * them, it declares no primary key columns and no indexes.
 */
using System;
using Meldanix.Common;
using Meldanix.Data;

#pragma warning disable 162 // disable unreachable code warnings
namespace FenteLor
{
	[Serializable]
	public sealed class roirequestitemxpacket : Meldanix.Data.DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Created from _tableDef, which the outer type's static initializer has set before
			/// this nested class's fields are built.
			/// </summary>
			public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public readonly static IntegerColumn ROIREQUESTPKTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestpktnum", _tableDef);
			public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMNUM, ROIREQUESTPKTNUM, SEQNUM});
		}
		
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string ROIREQUESTPKTNUM = "roirequestpktnum";
			public const string SEQNUM = "seqnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#region DataObject properties.
				
		public Int64 itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				// Passes the value with the name "itemnum", the same literal as
				// ColumnNames.ITEMNUM.
				setFieldIfDifferent<Int64>(ref  _itemnum, value, "itemnum");
			}
		}
		
		public Int64 roirequestpktnum
		{
			get
			{
				return _roirequestpktnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _roirequestpktnum, value, "roirequestpktnum");
			}
		}
		
		public Int64 seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _seqnum, value, "seqnum");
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
                if (_tableName == null)
                { 
                    // Caches the class name, which matches the "roirequestitemxpacket" literal
                    // passed to TableDefinition in initTableDef.
                    _tableName = typeof(roirequestitemxpacket).Name;
                }
                return _tableName;
            }
        }

		#endregion

		#region Instance PRIVATE

		private Int64 _itemnum;
		private Int64 _roirequestpktnum;
		private Int64 _seqnum;
		#endregion
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
		    // The map order itemnum, roirequestpktnum, seqnum matches both Columns.All and colDefs
		    // indexes 0 to 2.
		    builder.SetMapAction(((objectMapper) => {
						objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
						objectMapper.MapColumn(ref _roirequestpktnum, Columns.ROIREQUESTPKTNUM);
						objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);

				}));
		}
				
				
		#region Max Key Support
		/// <summary>
		/// The override has an empty body, so calling it has no effect for this table.
		/// </summary>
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
			ColumnDefinition[] colDefs = new ColumnDefinition[3];
			colDefs[0] = new ColumnDefinition("itemnum", DataType.Integer);
			colDefs[0].Property = "_itemnum";
			// IsPrimary is false on all three columns, so this definition names no key for the
			// table.
			colDefs[0].IsPrimary = false;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
			colDefs[1] = new ColumnDefinition("roirequestpktnum", DataType.Integer);
			colDefs[1].Property = "_roirequestpktnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("seqnum", DataType.Integer);
			colDefs[2].Property = "_seqnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;

			// An empty IndexDefinition array is passed, so lookups by roirequestpktnum, itemnum or
			// seqnum have no index defined here.
			return new TableDefinition ("roirequestitemxpacket",colDefs,new IndexDefinition[] {},DbSpace.Data,typeof(roirequestitemxpacket),"dranerel");
		}

		public roirequestitemxpacket() : base()
		{
			
		}
	}
}
#pragma warning restore
