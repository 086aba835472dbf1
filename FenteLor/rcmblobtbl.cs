/*
 * Maps one row of rcmblobtbl (a blob number, a sequence number and a text payload of up to 64000
 * characters) onto a DataObject. initTableDef builds the shared table definition, and the Columns
 * descriptors are bound to it. InitializeColumns connects each backing field to its descriptor.
 * SetMaxnumKey assigns the blob number from the legacy OBBlobNum key while it is still zero. The
 * sequence number carries the order in which several blobs are processed.
 */
using System;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor {
[System.Serializable()]
public sealed partial class rcmblobtbl : DataObject {
	#region FIELD CONSTANTS
	public static class Columns {
		public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
		public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
		/// <summary>
		/// The payload descriptor is a VarcharColumn; its entry in initTableDef uses
		/// DataType.String with a length of 64000.
		/// </summary>
		public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{OBBLOBNUM,SEQNUM,OBBLOBDATA});
	}
	public static class ColumnNames {
		public const string OBBLOBNUM = "obblobnum";
		public const string SEQNUM = "seqnum";
		public const string OBBLOBDATA = "obblobdata";
	}
	#endregion FIELD CONSTANTS
	#region FIELDS
     [System.NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();
	private long _obblobnum;
	/// <summary>
	/// This column has no index of its own; only obblobnum is indexed.
	/// </summary>
	private long _seqnum;
	/// <summary>
	/// Starts at the shared default string rather than null, like every string field in these
	/// classes.
	/// </summary>
	private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
	#endregion FIELDS
	#region CONSTRUCTOR
	public rcmblobtbl() {
	}
	#endregion CONSTRUCTOR
	#region PROPERTIES
	protected internal override TableDefinition GetTableDefinition(){
		return _tableDef;
	}
	
	/// <summary>
	/// RCM Blob Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// Unique RCM Blob Number
    /// </remarks>
    							public long obblobnum {
									get {
										return _obblobnum;
									}
									set {
										base.setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
									}
								}/// <summary>
	/// Sequence Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// Order multiple blobs are processed in
    /// </remarks>
    							public long seqnum {
									get {
										return _seqnum;
									}
									set {
										base.setFieldIfDifferent(ref _seqnum, value, "seqnum");
									}
								}/// <summary>
	/// RCM Blob Data
	/// </summary>
	/// <value>A maximum length string with a maximum length of 64000 characters.</value>
	/// <remarks>
    /// RCM Blob Data
    /// </remarks>
    							public string obblobdata {
									get {
										return _obblobdata;
									}
									set {
										base.setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
									}
								}	/// <summary>
	/// Table Name for this object
	/// </summary>
	public static string TableName {
		get {
		  // Cached after the first call; the class name matches the table name literal in
		  // initTableDef.
		  if (_tableName == null)
		  {
			_tableName = typeof (rcmblobtbl).Name;
		  }
		  return _tableName;
		}
	}
	#endregion PROPERTIES

	#region COLUMNMAPPING
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// The fields are mapped in the same order as Columns.All and the cols array, so a new
		// column has to be added to the field list, property, Columns, ColumnNames, this map and
		// initTableDef.
		builder.SetMapAction((IDataObjectMapper objectMapper) => {
			objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
		});
	}
	#endregion

    #region TABLEDEFINITION

    internal static TableDefinition initTableDef(){
		// MaxNumKey is nonzero only on this primary key column, which is the one SetMaxnumKey
		// fills in.
		ColumnDefinition obblobnumColumn = new ColumnDefinition("obblobnum", DataType.Integer) {
			Property = "_obblobnum",
			IsPrimary = true,
			IsIdentity = false,
			MaxNumKey = 666
		};

		ColumnDefinition seqnumColumn = new ColumnDefinition("seqnum", DataType.Integer) {
			Property = "_seqnum",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition obblobdataColumn = new ColumnDefinition("obblobdata", DataType.String,64000L) {
			Property = "_obblobdata",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition[] cols = {
		obblobnumColumn,
		seqnumColumn,
		obblobdataColumn	};

		// A single index on obblobnum alone, without IsUnique, stored in DbSpace.Data like the
		// table itself.
		IndexDefinition[] indexes = {
		new IndexDefinition("rcmblobtbl1", new[]{obblobnumColumn}, DbSpace.Data)	};

		return new TableDefinition("rcmblobtbl", cols, indexes, DbSpace.Data, typeof (rcmblobtbl),"dranerel");
	}
	#endregion TABLEDEFINITION

	#region KEYMANAGEMENT
	public override void SetMaxnumKey(string dataSourceName) {
		// Zero means unassigned, and any other value is left untouched; GenerateLegacyKey receives
		// the data source name, so the key is drawn for that source.
		if (obblobnum == 0) {
            // use legacy MAXNUM key
            this.obblobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OBBlobNum);
		}
	}
	/// <summary>
	/// Returning false keeps this class on the standard key generation path.
	/// </summary>
	public override bool UseNonStandardKeyGeneration { get{ return false; } }
	#endregion KEYMANAGEMENT

	#region MEMBERS
    private static string _tableName;

    #endregion MEMBERS
}
}
