/*
 * Maps rows of the aicapconfigblob table onto an object whose backing fields mirror its columns:
 * two integer columns and one text column declared with length 64000. initTableDef builds the
 * table definition once into a static field. GetTableDefinition hands that field to every
 * instance, and the Columns objects are created against it. InitializeColumns then ties each
 * backing field to its column by reference.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed partial class aicapconfigblob : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}
		
		private long _obblobnum;
		public long obblobnum { 
			get { 
				return _obblobnum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _obblobnum, value, @"obblobnum");
			}
		}
		private long _seqnum;
		public long seqnum { 
			get { 
				return _seqnum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _seqnum, value, @"seqnum");
			}
		}
		/// <summary>
		/// Starts from Default.ONBASE_DEFAULT_STRING instead of being left unassigned, so a new
		/// object already holds that value for the column.
		/// </summary>
		private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
		public string obblobdata { 
			get { 
				return _obblobdata; 
			}
			set 
			{ 
				setFieldIfDifferent<string>(ref _obblobdata, value, @"obblobdata");
			}
		}
		/// <summary>
		/// Derived lazily from the class name, which equals the table name given to TableDefinition
		/// below.
		/// </summary>
		private static string _tableName; 
		public static string TableName { 
			get { 
				if (_tableName == null) 
					_tableName = typeof(aicapconfigblob).Name; 
				return _tableName; 
			} 
		} 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Passes each backing field by reference, paired with the Columns entry of the same
			// name, so the mapper reads and writes the fields directly.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
			});
		}

		/// <summary>
		/// This is a data object for accessing the aicapconfigblob table.
		/// </summary>
		public aicapconfigblob() 
		{ 
		} 

        #region Table Definition
        internal static TableDefinition initTableDef() 
		{ 
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[3];
			columnDefinitions[0] = new ColumnDefinition(@"obblobnum", Meldanix.Data.DataType.Integer);
			// Property names the backing field as a string, so renaming a field also needs this
			// string changed; the compiler will not catch a mismatch.
			columnDefinitions[0].Property = "_obblobnum";
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;
			columnDefinitions[1] = new ColumnDefinition(@"seqnum", Meldanix.Data.DataType.Integer);
			columnDefinitions[1].Property = "_seqnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition(@"obblobdata", Meldanix.Data.DataType.String, 64000);
			columnDefinitions[2].Property = "_obblobdata";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			// The single index covers obblobnum then seqnum. None of the three columns is marked
			// primary, and IsUnique is left unset here.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			indexDefinitions[0] = new IndexDefinition(@"aicapconfigblob1", new ColumnDefinition[] {
				columnDefinitions[0],
				columnDefinitions[1]}, Meldanix.Data.DbSpace.Schedule);
			return new TableDefinition(@"aicapconfigblob", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Schedule, typeof(FenteLor.aicapconfigblob), @"dranerel");
        }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(OBBLOBNUM, SEQNUM, OBBLOBDATA);
		}
        public static class ColumnNames
        {
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
		}
		#endregion Table Definition
		
		#region Non Standard Key Generation
		public override bool UseNonStandardKeyGeneration { get { return false; } } 
		/// <summary>
		/// Does nothing: no column here is primary or carries a nonzero MaxNumKey, so obblobnum and
		/// seqnum keep whatever value they were given.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)  { } 
		#endregion
	}
}
