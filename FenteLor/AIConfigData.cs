/*
 * Maps rows of the aiconfigdata table onto an object with three backing fields, built like the
 * other table classes here: a static definition from initTableDef, Columns objects bound to it,
 * and a map action tying fields to columns. The table is keyed by aiconfignum and also holds a
 * long text column and a fixed-length text column. Unlike the other tables shown, it has a primary
 * key, and SetMaxnumKey fills that key from the key generator when the object has none yet.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed partial class aiconfigdata : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}
		
		private long _aiconfignum;
		public long aiconfignum { 
			get { 
				return _aiconfignum; 
			}
			set 
			{ 
				setFieldIfDifferent<long>(ref _aiconfignum, value, @"aiconfignum");
			}
		}
		/// <summary>
		/// Both string fields start from Default.ONBASE_DEFAULT_STRING rather than being left
		/// unassigned.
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
		private string _aggregateguid = Default.ONBASE_DEFAULT_STRING;
		public string aggregateguid { 
			get { 
				return _aggregateguid; 
			}
			set 
			{ 
				setFieldIfDifferent<string>(ref _aggregateguid, value, @"aggregateguid");
			}
		}
		private static string _tableName; 
		public static string TableName { 
			get { 
				if (_tableName == null) 
					_tableName = typeof(aiconfigdata).Name; 
				return _tableName; 
			} 
		} 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._aiconfignum, Columns.AICONFIGNUM);
				objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
				objectMapper.MapColumn(ref this._aggregateguid, Columns.AGGREGATEGUID);
			});
		}

		/// <summary>
		/// This is a data object for accessing the aiconfigdata table.
		/// </summary>
		public aiconfigdata() 
		{ 
		} 

        #region Table Definition
        internal static TableDefinition initTableDef() 
		{ 
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[3];
			columnDefinitions[0] = new ColumnDefinition(@"aiconfignum", Meldanix.Data.DataType.Integer);
			columnDefinitions[0].Property = "_aiconfignum";
			// aiconfignum is the only primary column and the only one with a nonzero MaxNumKey;
			// the unique index below is built on it as well.
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 982;
			columnDefinitions[1] = new ColumnDefinition(@"obblobdata", Meldanix.Data.DataType.String, 64000);
			columnDefinitions[1].Property = "_obblobdata";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			// StringFixedLength with length 50, matching the CharColumn type of its Columns entry
			// rather than the VarcharColumn used for obblobdata.
			columnDefinitions[2] = new ColumnDefinition(@"aggregateguid", Meldanix.Data.DataType.StringFixedLength, 50);
			columnDefinitions[2].Property = "_aggregateguid";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			indexDefinitions[0] = new IndexDefinition(@"aiconfigdata1", new ColumnDefinition[] {
				columnDefinitions[0]}, Meldanix.Data.DbSpace.Schedule);
			// Set after the index is constructed, so the index on aiconfignum is declared unique;
			// the other indexes shown leave IsUnique unset.
			indexDefinitions[0].IsUnique = true;
			return new TableDefinition(@"aiconfigdata", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Schedule, typeof(FenteLor.aiconfigdata), @"dranerel");
        }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn AICONFIGNUM = DatabaseColumn.Create<IntegerColumn>("aiconfignum", _tableDef);
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AICONFIGNUM, OBBLOBDATA, AGGREGATEGUID);
		}
        public static class ColumnNames
        {
			public const string AICONFIGNUM = "aiconfignum";
			public const string OBBLOBDATA = "obblobdata";
			public const string AGGREGATEGUID = "aggregateguid";
		}
		#endregion Table Definition
		
		#region Key Generation
		public override bool UseNonStandardKeyGeneration { get { return false; } } 
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key, the default for a new object, is replaced. A fresh object with
			// aiconfignum 0 gets a key from GenerateLegacyKey, while one loaded with 17 keeps 17.
			// The assignment goes through the property setter, like any other change.
			if (aiconfignum == 0)
			{
				aiconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutomatedIndexingConfigNum);
			}
		}
		#endregion
	}
}
