/*
 * Maps rows of the bpmncollabdiaxbpmnproc table onto a serializable DataObject. Each row pairs a
 * diagram number with a process number and a version number, and adds offset, sequence and flag
 * values. The class follows the same pattern as the element class: initTableDef builds one shared
 * definition, Columns wraps its columns, and InitializeColumns binds each backing field by
 * reference to its column.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class bpmncollabdiaxbpmnproc : DataObject
    {
        #region Declarations and Constructors

/// <summary>
/// All six values are longs stored in LongInteger columns, and they stay at zero until they are
/// loaded or set.
/// </summary>
private long _diagramnum;
private long _processnum;
private long _versionnum;
private long _offset;
private long _seqnum;
private long _flags;
private static string _tableName;


		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
public bpmncollabdiaxbpmnproc()
{
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setters pass the field, the new value and the column name to setFieldIfDifferent, and
        /// each name is the same text as its column in initTableDef.
        /// </summary>
        public long diagramnum
        {
            get { return _diagramnum; }
            set { setFieldIfDifferent(ref _diagramnum, value, "diagramnum"); }
        }
        public long processnum
        {
            get { return _processnum; }
            set { setFieldIfDifferent(ref _processnum, value, "processnum"); }
        }
        public long versionnum
        {
            get { return _versionnum; }
            set { setFieldIfDifferent(ref _versionnum, value, "versionnum"); }
        }
        public long offset
        {
            get { return _offset; }
            set { setFieldIfDifferent(ref _offset, value, "offset"); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

		#region Mapping Information

/// <summary>
/// Columns reads this field, which forces this class's static initialization to run first, so the
/// definition exists before any column wrapper is created.
/// </summary>
[NonSerialized]
private static TableDefinition _tableDef = initTableDef();
public static class Columns
{
public static readonly IntegerColumn DIAGRAMNUM = DatabaseColumn.Create<IntegerColumn>("diagramnum", _tableDef);
public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>("versionnum", _tableDef);
public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{DIAGRAMNUM, PROCESSNUM, VERSIONNUM, OFFSET, SEQNUM, FLAGS});
}
#pragma warning disable 1591
public static class ColumnNames
{
public const string DIAGRAMNUM = "diagramnum";
public const string PROCESSNUM = "processnum";
public const string VERSIONNUM = "versionnum";
public const string OFFSET = "offset";
public const string SEQNUM = "seqnum";
public const string FLAGS = "flags";
}
#pragma warning restore 1591

        /// <summary>
        /// Derived on first read from the class name, which gives the same text as the table name
        /// in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(bpmncollabdiaxbpmnproc).Name;
                }
                return _tableName;
            }
        }

		/// <summary>
		/// Binds the six fields by reference to their columns, in the same order as the column
		/// array.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
objectMapper.MapColumn(ref _diagramnum, Columns.DIAGRAMNUM);
objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
objectMapper.MapColumn(ref _offset, Columns.OFFSET);
objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

    	/// <summary>
    	/// This override has an empty body, so calling it with any data source name leaves this
    	/// object unchanged.
    	/// </summary>
    	public override void SetMaxnumKey(string dataSourceName)
    	{
    
    	}

    	public override bool UseNonStandardKeyGeneration
    	{
		    get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[6];
			columnDefs[0] = new ColumnDefinition("diagramnum", DataType.LongInteger){Property = "_diagramnum"};
			columnDefs[1] = new ColumnDefinition("processnum", DataType.LongInteger){Property = "_processnum"};
			columnDefs[2] = new ColumnDefinition("versionnum", DataType.LongInteger){Property = "_versionnum"};
			columnDefs[3] = new ColumnDefinition("offset", DataType.LongInteger){Property = "_offset"};
			columnDefs[4] = new ColumnDefinition("seqnum", DataType.LongInteger){Property = "_seqnum"};
			columnDefs[5] = new ColumnDefinition("flags", DataType.LongInteger){Property = "_flags"};
			IndexDefinition[] indexDefs = new IndexDefinition[1];
// The index is unique across diagram, process and version together. For example, diagram 3 may
// link process 7 at versions 1 and 2, but linking process 7 version 1 to diagram 3 a second time
// breaks the index.
indexDefs[0] = new IndexDefinition("bpmncollabdiaxbpmnproc1", new ColumnDefinition[3]{columnDefs[0], columnDefs[1], columnDefs[2]}, DbSpace.Default)
{
	IsUnique = true
};
			return new TableDefinition("bpmncollabdiaxbpmnproc", columnDefs, indexDefs, DbSpace.Default, typeof(bpmncollabdiaxbpmnproc), "dranerel");
		}
		#endregion
}
}
