/*
 * Describes one row of the aitrainingjob table as a serializable data object, with ten backing
 * fields exposed through properties that write through setFieldIfDifferent. A static definition
 * from initTableDef makes aitrainingjobnum the primary column and puts a unique index on it, and
 * InitializeColumns binds every field to its column by reference. SetMaxnumKey fills in
 * aitrainingjobnum from KeyGenerator.GenerateLegacyKey only while the key is still zero, so code
 * that needs the key on a new object must call it first.
 */
using Meldanix.Data;
using System;
using Microsoft.Extensions.Logging.Abstractions;

namespace FenteLor
{
	[Serializable]
	public sealed class aitrainingjob : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Starts aitrainingjobnum at zero, the value SetMaxnumKey treats as having no key yet.
		/// </summary>
		public aitrainingjob() : base()
		{
		}

		#region Members

        /// <summary>
        /// Built once, on first use of the type; the Columns fields read this instance, and
        /// GetTableDefinition returns it for every object.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Zero marks a job without a key. After SetMaxnumKey runs on a new object, this field
		/// holds the generated value.
		/// </summary>
		long _aitrainingjobnum = 0L; 
		/// <summary>
		/// jobname and aimodelfilepath start at the shared default string, and both are CHAR
		/// columns of size 255 in initTableDef.
		/// </summary>
		string _jobname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; 
		long _status = 0L; 
		long _aitrainquerynum = 0L; 
		long _formshint = 0L; 
		long _verifyitemnum = 0L; 
		long _percentagecomplete = 0L; 
		long _aitasktype = 0L; 
		long _aiclassifiertype = 0L; 
		string _aimodelfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; 
		#endregion

		#region Properties
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		
		
		/// <summary>
		/// If the key is set by hand to a non-zero value before SetMaxnumKey runs, that value is
		/// kept, because a key is generated only while the field is zero.
		/// </summary>
		public long aitrainingjobnum
		{
			get { return _aitrainingjobnum; }
			set { setFieldIfDifferent<long>(ref _aitrainingjobnum, value, "aitrainingjobnum"); }
		}
		public string jobname
		{
			get { return _jobname; }
			set { setFieldIfDifferent<string>(ref _jobname, value, "jobname"); }
		}
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent<long>(ref _status, value, "status"); }
		}
		public long aitrainquerynum
		{
			get { return _aitrainquerynum; }
			set { setFieldIfDifferent<long>(ref _aitrainquerynum, value, "aitrainquerynum"); }
		}
		public long formshint
		{
			get { return _formshint; }
			set { setFieldIfDifferent<long>(ref _formshint, value, "formshint"); }
		}
		public long verifyitemnum
		{
			get { return _verifyitemnum; }
			set { setFieldIfDifferent<long>(ref _verifyitemnum, value, "verifyitemnum"); }
		}
		public long percentagecomplete
		{
			get { return _percentagecomplete; }
			set { setFieldIfDifferent<long>(ref _percentagecomplete, value, "percentagecomplete"); }
		}
		public long aitasktype
		{
			get { return _aitasktype; }
			set { setFieldIfDifferent<long>(ref _aitasktype, value, "aitasktype"); }
		}
		public long aiclassifiertype
		{
			get { return _aiclassifiertype; }
			set { setFieldIfDifferent<long>(ref _aiclassifiertype, value, "aiclassifiertype"); }
		}
		public string aimodelfilepath
		{
			get { return _aimodelfilepath; }
			set { setFieldIfDifferent<string>(ref _aimodelfilepath, value, "aimodelfilepath"); }
		}

		#endregion
		private static string _tableName = null; 
		/// <summary>
		/// Built lazily from the class name, so TableName is "aitrainingjob", the same text
		/// initTableDef passes to TableDefinition.
		/// </summary>
		public static string TableName { get { if (_tableName == null) { _tableName = typeof(aitrainingjob).Name; } return _tableName; } }

		#region Column Definitions
		/// <summary>
		/// Column objects are typed by their definitions: IntegerColumn for each NESTEDINTEGER
		/// column and CharColumn for the three CHAR columns. All lists the ten columns in
		/// definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AITRAININGJOBNUM = DatabaseColumn.Create<IntegerColumn>("aitrainingjobnum", _tableDef);
			public static readonly CharColumn JOBNAME = DatabaseColumn.Create<CharColumn>("jobname", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn AITRAINQUERYNUM = DatabaseColumn.Create<IntegerColumn>("aitrainquerynum", _tableDef);
			public static readonly IntegerColumn FORMSHINT = DatabaseColumn.Create<IntegerColumn>("formshint", _tableDef);
			public static readonly IntegerColumn VERIFYITEMNUM = DatabaseColumn.Create<IntegerColumn>("verifyitemnum", _tableDef);
			public static readonly IntegerColumn PERCENTAGECOMPLETE = DatabaseColumn.Create<IntegerColumn>("percentagecomplete", _tableDef);
			public static readonly IntegerColumn AITASKTYPE = DatabaseColumn.Create<IntegerColumn>("aitasktype", _tableDef);
			public static readonly IntegerColumn AICLASSIFIERTYPE = DatabaseColumn.Create<IntegerColumn>("aiclassifiertype", _tableDef);
			public static readonly CharColumn AIMODELFILEPATH = DatabaseColumn.Create<CharColumn>("aimodelfilepath", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				AITRAININGJOBNUM,
				JOBNAME,
				STATUS,
				AITRAINQUERYNUM,
				FORMSHINT,
				VERIFYITEMNUM,
				PERCENTAGECOMPLETE,
				AITASKTYPE,
				AICLASSIFIERTYPE,
				AIMODELFILEPATH
			);
		}
		/// <summary>
		/// String constants with the same text as the Columns names.
		/// </summary>
		public static class ColumnNames
		{
			public const string AITRAININGJOBNUM = "aitrainingjobnum";
			public const string JOBNAME = "jobname";
			public const string STATUS = "status";
			public const string AITRAINQUERYNUM = "aitrainquerynum";
			public const string FORMSHINT = "formshint";
			public const string VERIFYITEMNUM = "verifyitemnum";
			public const string PERCENTAGECOMPLETE = "percentagecomplete";
			public const string AITASKTYPE = "aitasktype";
			public const string AICLASSIFIERTYPE = "aiclassifiertype";
			public const string AIMODELFILEPATH = "aimodelfilepath";
		}
		#endregion
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each field by reference and bypasses the setters. A row loaded with a non-zero
			// aitrainingjobnum therefore keeps that key when SetMaxnumKey is called later.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._aitrainingjobnum, aitrainingjob.Columns.AITRAININGJOBNUM);
				objectMapper.MapColumn(ref this._jobname, aitrainingjob.Columns.JOBNAME);
				objectMapper.MapColumn(ref this._status, aitrainingjob.Columns.STATUS);
				objectMapper.MapColumn(ref this._aitrainquerynum, aitrainingjob.Columns.AITRAINQUERYNUM);
				objectMapper.MapColumn(ref this._formshint, aitrainingjob.Columns.FORMSHINT);
				objectMapper.MapColumn(ref this._verifyitemnum, aitrainingjob.Columns.VERIFYITEMNUM);
				objectMapper.MapColumn(ref this._percentagecomplete, aitrainingjob.Columns.PERCENTAGECOMPLETE);
				objectMapper.MapColumn(ref this._aitasktype, aitrainingjob.Columns.AITASKTYPE);
				objectMapper.MapColumn(ref this._aiclassifiertype, aitrainingjob.Columns.AICLASSIFIERTYPE);
				objectMapper.MapColumn(ref this._aimodelfilepath, aitrainingjob.Columns.AIMODELFILEPATH);
			});
		}

		/// <summary>
		/// This method is only here to fold all the KeyGenerator stuff into a single place.
		/// </summary>
		/// <param name="dataSourceName">Datasource name.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
			// For example, a new object with aitrainingjobnum 0 gets a key from GenerateLegacyKey
			// for the given data source, drawn from LegacyKeys.AITrainingjobNum. An object loaded
			// with key 42, or one on which this already ran, is left unchanged, so repeated calls
			// never replace a key.
			if (aitrainingjobnum == 0)
			{
				// The local variable has the same name as the property. That is why the assignment
				// below needs "this." to reach the property and not the local.
				// This sets the key through the property, so it goes through setFieldIfDifferent
				// like any other edit.
				this.aitrainingjobnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.AITrainingjobNum);
			}
		}

		/// <summary>
		/// Reports false, the same as aitagstats; this type's key comes from KeyGenerator inside
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// aitrainingjobnum is the only primary column and the only one with a non-zero MaxNumKey.
		/// Every other column is non-primary and non-identity, with MaxNumKey 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
ColumnDefinition[] columnDefs = new ColumnDefinition[] {
new ColumnDefinition("aitrainingjobnum", Meldanix.Data.DataType.NESTEDINTEGER)
{
// Property names the private field with its underscore and must stay equal to it. IsPrimary here
// pairs with the unique index built below on the same column.
Property = "_aitrainingjobnum",
IsPrimary = true,
IsIdentity = false,
MaxNumKey = 578},
new ColumnDefinition("jobname", Meldanix.Data.DataType.CHAR, 255L)
{
Property = "_jobname",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("status", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_status",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("aitrainquerynum", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_aitrainquerynum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("formshint", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_formshint",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("verifyitemnum", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_verifyitemnum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("percentagecomplete", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_percentagecomplete",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("aitasktype", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_aitasktype",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("aiclassifiertype", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_aiclassifiertype",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("aimodelfilepath", Meldanix.Data.DataType.CHAR, 255L)
{
Property = "_aimodelfilepath",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
				};				
// The index covers only columnDefs[0], aitrainingjobnum, and has IsUnique set, so duplicate key
// values are not allowed in it. The column is chosen by position, so moving that definition
// changes which column is indexed.
IndexDefinition[] indexDefs = new IndexDefinition[] {
new IndexDefinition("aitrainingjob1", new ColumnDefinition[] {columnDefs[0]},
DbSpace.INDEX_DEFAULT_DBSPACE)
{IsUnique = true},
};
// The table name and type are given together with the schema owner "dranerel".
return new TableDefinition("aitrainingjob", columnDefs, indexDefs, DbSpace.DATA_DEFAULT_DBSPACE, typeof(aitrainingjob), "dranerel");
		}
	}

}
