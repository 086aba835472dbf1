/*
 * Maps one row of the amsupportdoctype table to an object, built the same way as the speaker
 * class. It has properties over private fields, a static table definition built once by
 * initTableDef, column objects created against that definition, and a map action that binds each
 * field by reference. SetMaxnumKey fills the key amsuppdoctypenum from its own counter while the
 * key is zero. Most columns here are numbers: the five long fields besides the key start at 0, and
 * only the name and stylesheet start at the default string.
 */
using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
[Serializable]
public sealed class amsupportdoctype : DataObject
{
    #region Properties

    public long amsuppdoctypenum
    {

        get { return _amsuppdoctypenum; }

        set
        {

            setFieldIfDifferent(ref _amsuppdoctypenum, value, "amsuppdoctypenum");
        }
    }
    public string amsuppdoctypename
    {

        get { return _amsuppdoctypename; }

        set
        {

            setFieldIfDifferent(ref _amsuppdoctypename, value, "amsuppdoctypename");
        }
    }
    public long itemtypenum
    {

        get { return _itemtypenum; }

        set
        {

            setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
        }
    }
    /// <summary>
    /// Held and stored as one long; nothing in this class reads or sets individual bits of it.
    /// </summary>
    public long flags
    {

        get { return _flags; }

        set
        {

            setFieldIfDifferent(ref _flags, value, "flags");
        }
    }
    public string supdocstylesheet
    {

        get { return _supdocstylesheet; }

        set
        {

            setFieldIfDifferent(ref _supdocstylesheet, value, "supdocstylesheet");
        }
    }
    public long filetypenum
    {

        get { return _filetypenum; }

        set
        {

            setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
        }
    }
    public long dctemplatenum
    {

        get { return _dctemplatenum; }

        set
        {

            setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");
        }
    }
    public long itemnum
    {

        get { return _itemnum; }

        set
        {

            setFieldIfDifferent(ref _itemnum, value, "itemnum");
        }
    }
    #endregion

    #region Public Methods
    protected internal override TableDefinition GetTableDefinition()
    {
    		return amsupportdoctype._tableDef;
	}

    #endregion

    #region Instance Fields
    private long _amsuppdoctypenum;
    private string _amsuppdoctypename = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// These numeric fields have no initializer and start at 0. Unlike the key, nothing in this
    /// class treats 0 here as unset.
    /// </summary>
    private long _itemtypenum;
    private long _flags;
    private string _supdocstylesheet = Default.ONBASE_DEFAULT_STRING;
    private long _filetypenum;
    private long _dctemplatenum;
    private long _itemnum;
    #endregion

    #region Static Singleton

    private static string _tableName;
    /// <summary>
    /// Set by the static initializer on first use; a read from Columns runs that initializer first,
    /// so the column objects always find it set.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
	/// Gets the table name for objects of this type.
	/// </summary>
	public static string TableName { get { if(_tableName == null) { _tableName = typeof(amsupportdoctype).Name; } return _tableName; } }
	#endregion

	#region Column Objects
	public static class Columns
    {
		public static readonly IntegerColumn AMSUPPDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("amsuppdoctypenum", _tableDef);
        public static readonly CharColumn AMSUPPDOCTYPENAME = DatabaseColumn.Create<CharColumn>("amsuppdoctypename", _tableDef);
        public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        public static readonly CharColumn SUPDOCSTYLESHEET = DatabaseColumn.Create<CharColumn>("supdocstylesheet", _tableDef);
        public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
        public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

		/// <summary>
		/// Lists all 8 columns in the same order as the cols array in initTableDef; a new column
		/// has to be added here, in ColumnNames, in the map action and in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { AMSUPPDOCTYPENUM, AMSUPPDOCTYPENAME, ITEMTYPENUM, FLAGS, SUPDOCSTYLESHEET, FILETYPENUM, DCTEMPLATENUM, ITEMNUM });
    }
	#endregion

    #region Column Names
    public static class ColumnNames
    {
		public const string AMSUPPDOCTYPENUM = "amsuppdoctypenum";
        public const string AMSUPPDOCTYPENAME = "amsuppdoctypename";
        public const string ITEMTYPENUM = "itemtypenum";
        public const string FLAGS = "flags";
        public const string SUPDOCSTYLESHEET = "supdocstylesheet";
        public const string FILETYPENUM = "filetypenum";
        public const string DCTEMPLATENUM = "dctemplatenum";
        public const string ITEMNUM = "itemnum";
    }
	#endregion

	#region Constructors
	public amsupportdoctype()
	{
	}
	#endregion

	#region Mapping and Serialization

    #region Mapping
    /// <summary>
    /// Registers a map action that binds each backing field by ref, so the mapper writes loaded
    /// values straight into the fields and bypasses setFieldIfDifferent.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref _amsuppdoctypenum, Columns.AMSUPPDOCTYPENUM);
            objectMapper.MapColumn(ref _amsuppdoctypename, Columns.AMSUPPDOCTYPENAME);
            objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _supdocstylesheet, Columns.SUPDOCSTYLESHEET);
            objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
            objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        });
    }
    #endregion

    #region Key Management
    /// <summary>
    /// Generates the MaxNum key for the current row if necessary.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Only a zero key gets a new value. A doc type loaded with its key, or given one by a
        // caller, keeps it, and a repeat call after the first draws nothing.
        if (this.amsuppdoctypenum == 0 )
        {
        	// Uses its own AMSuppDocTypeNum counter, separate from the speaker counter, so each
        	// table numbers its rows independently.
            // Set through the property so the change is tracked.
            this.amsuppdoctypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMSuppDocTypeNum);
        }


    }

    public override Boolean UseNonStandardKeyGeneration
    {
        get
        {
            return false;        
        }
    }

    #endregion

	#endregion Mapping and Serialization

	/// <summary>
	/// Builds 8 definitions. The two text columns are fixed length (100 for the name, 255 for the
	/// stylesheet), and the six long columns take no length.
	/// </summary>
	internal static TableDefinition initTableDef()
    {
    	ColumnDefinition[] cols = new ColumnDefinition[8];
        cols[0] = new ColumnDefinition("amsuppdoctypenum", DataType.Long); 
        cols[0].Property = "_amsuppdoctypenum";
        cols[0].IsPrimary = true;
        cols[0].IsIdentity = false;
        // Only the key column has a nonzero MaxNumKey; all the others use 0.
        cols[0].MaxNumKey = 727;
        cols[1] = new ColumnDefinition("amsuppdoctypename", DataType.StringFixedLength, 100); 
        cols[1].Property = "_amsuppdoctypename";
        cols[1].IsPrimary = false;
        cols[1].IsIdentity = false;
        cols[1].MaxNumKey = 0;
        cols[2] = new ColumnDefinition("itemtypenum", DataType.Long); 
        cols[2].Property = "_itemtypenum";
        cols[2].IsPrimary = false;
        cols[2].IsIdentity = false;
        cols[2].MaxNumKey = 0;
        cols[3] = new ColumnDefinition("flags", DataType.Long); 
        cols[3].Property = "_flags";
        cols[3].IsPrimary = false;
        cols[3].IsIdentity = false;
        cols[3].MaxNumKey = 0;
        cols[4] = new ColumnDefinition("supdocstylesheet", DataType.StringFixedLength, 255); 
        cols[4].Property = "_supdocstylesheet";
        cols[4].IsPrimary = false;
        cols[4].IsIdentity = false;
        cols[4].MaxNumKey = 0;
        cols[5] = new ColumnDefinition("filetypenum", DataType.Long); 
        cols[5].Property = "_filetypenum";
        cols[5].IsPrimary = false;
        cols[5].IsIdentity = false;
        cols[5].MaxNumKey = 0;
        cols[6] = new ColumnDefinition("dctemplatenum", DataType.Long); 
        cols[6].Property = "_dctemplatenum";
        cols[6].IsPrimary = false;
        cols[6].IsIdentity = false;
        cols[6].MaxNumKey = 0;
        cols[7] = new ColumnDefinition("itemnum", DataType.Long); 
        cols[7].Property = "_itemnum";
        cols[7].IsPrimary = false;
        cols[7].IsIdentity = false;
        cols[7].MaxNumKey = 0;
        IndexDefinition[] indexes = new IndexDefinition[1];
        // Unique index on the key alone. It and the table go in DbSpace.Text, whereas the speaker
        // table uses DbSpace.Data.
        indexes[0] = new IndexDefinition("amsupportdoctype1", new ColumnDefinition[] { cols[0] }, DbSpace.Text); 
        indexes[0].IsUnique = true;
        return new TableDefinition("amsupportdoctype", cols, indexes, DbSpace.Text, typeof(amsupportdoctype), "dranerel");
    }
}
}
