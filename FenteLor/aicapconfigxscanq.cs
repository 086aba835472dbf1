/*
 * Maps rows of the aicapconfigxscanq table, which pairs an aicapconfignum with a scanqueuenum,
 * onto an object with two long backing fields. As in the other table classes here, initTableDef
 * builds one shared definition and the Columns objects are bound to it. InitializeColumns maps
 * each field by reference to its column.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed partial class aicapconfigxscanq : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}
		
		private long _aicapconfignum;
		public long aicapconfignum { 
			get { 
				return _aicapconfignum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _aicapconfignum, value, @"aicapconfignum");
			}
		}
		private long _scanqueuenum;
		public long scanqueuenum { 
			get { 
				return _scanqueuenum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _scanqueuenum, value, @"scanqueuenum");
			}
		}
		private static string _tableName; 
		public static string TableName { 
			get { 
				if (_tableName == null) 
					_tableName = typeof(aicapconfigxscanq).Name; 
				return _tableName; 
			} 
		} 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				// Mapping order follows the column definition order; each call binds a field by
				// reference so the mapper can read and write it.
				objectMapper.MapColumn(ref this._aicapconfignum, Columns.AICAPCONFIGNUM);
				objectMapper.MapColumn(ref this._scanqueuenum, Columns.SCANQUEUENUM);
			});
		}

		/// <summary>
		/// This is a data object for accessing the aicapconfigxscanq table.
		/// </summary>
		public aicapconfigxscanq() 
		{ 
		} 

        #region Table Definition
        internal static TableDefinition initTableDef() 
		{ 
			// The array length must equal the number of columns filled in below; Columns.All lists
			// the same two columns in the same order.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[2];
			columnDefinitions[0] = new ColumnDefinition(@"aicapconfignum", Meldanix.Data.DataType.Integer);
			columnDefinitions[0].Property = "_aicapconfignum";
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;
			columnDefinitions[1] = new ColumnDefinition(@"scanqueuenum", Meldanix.Data.DataType.Integer);
			columnDefinitions[1].Property = "_scanqueuenum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			// The index array is empty and neither column is primary, so this table declares no
			// key or index; nothing defined here excludes duplicate pairs.
			IndexDefinition[] indexDefinitions = {};
			return new TableDefinition(@"aicapconfigxscanq", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Schedule, typeof(FenteLor.aicapconfigxscanq), @"dranerel");
        }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn AICAPCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("aicapconfignum", _tableDef);
			public static readonly IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>("scanqueuenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AICAPCONFIGNUM, SCANQUEUENUM);
		}
        public static class ColumnNames
        {
			public const string AICAPCONFIGNUM = "aicapconfignum";
			public const string SCANQUEUENUM = "scanqueuenum";
		}
		#endregion Table Definition
		
		#region Non Standard Key Generation
		public override bool UseNonStandardKeyGeneration { get { return false; } } 
		/// <summary>
		/// Does nothing, since no column has a nonzero MaxNumKey; both numbers keep whatever the
		/// caller assigned, zero if none.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)  { } 
		#endregion
	}
}
