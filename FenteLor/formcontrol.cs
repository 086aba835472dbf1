/*
 * Maps a row of the formcontrol table onto nine private fields: the key frmctlnum, a control type,
 * x and y sizes, a font face name of up to 32 characters, point size, line spacing, flags and one
 * extra info value. initTableDef builds one static definition when the type is first initialized,
 * and GetTableDefinition and the nested Columns class both read it. Each property setter forwards
 * changes to the base class helper with its ColumnNames constant, while InitializeColumns hands
 * the mapper references to the same fields. SetMaxnumKey draws a key from the legacy key generator
 * only while frmctlnum is zero.
 */
#pragma warning disable 108       // globally disable warning CS0108: 'formcontrol._tableDef' hides inherited member 'DataObject._tableDef'. Use the new keyword if hiding was intended.

using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// DataObject class representing the object in the database.
  /// 
  /// This class should not be modified by customizations that will be 
  /// upgraded.  It may be overwritten by updated code.  Customizations
  /// should be placed in the companion CustomXXXX.cs file.
  /// </summary>
  [Serializable()]
  public sealed class formcontrol : DataObject
  {
    #region -- Private Class Variables --
    
    /// <summary>
    /// Primary key; zero is the unassigned value that SetMaxnumKey replaces.
    /// </summary>
    private long _frmctlnum;
    /// <summary>
    /// Control type is stored as a plain integer; no values are interpreted here.
    /// </summary>
    private long _controltype;
    /// <summary>
    /// Width and height are two separate integer columns with no range check in this class.
    /// </summary>
    private long _ctlsizex;
    private long _ctlsizey;
    /// <summary>
    /// Starts from the shared default constant instead of the language default; the column holds at
    /// most 32 characters.
    /// </summary>
    private string _fontfacename = Common.Default.ONBASE_DEFAULT_STRING;
    private long _pointsize;
    private long _linespace;
    /// <summary>
    /// A long with no bit handling in this class; it maps to an integer column.
    /// </summary>
    private long _flags;
    private long _extrainfo1;
    /// <summary>
    /// Cache for TableName, unset until first read.
    /// </summary>
    private static string _tableName;
    
    
    #endregion

    #region -- Construction and Finalization --
    
    /// <summary>
    /// Creation an instance of formcontrol.
    /// </summary>
    public formcontrol() : base()
    {
    }
    
    #endregion

    #region -- Public Properties --

/// <summary>
/// Returns the static definition declared here, which hides the inherited field, so all instances
/// share one object built by initTableDef.
/// </summary>
protected internal override TableDefinition GetTableDefinition()
{
    return _tableDef;
}

    public long frmctlnum
    {
      get
      {
        return _frmctlnum;
      }
      set
      {
        // The constant passed here must match the frmctlnum name in initTableDef and Columns.
        setFieldIfDifferent<long>(ref _frmctlnum, value, ColumnNames.FRMCTLNUM);
      }
    }

    public long controltype
    {
      get
      {
        return _controltype;
      }
      set
      {
        setFieldIfDifferent<long>(ref _controltype, value, ColumnNames.CONTROLTYPE);
      }
    }

    public long ctlsizex
    {
      get
      {
        return _ctlsizex;
      }
      set
      {
        // Setters do no validation; any long, negative or zero, is forwarded to the base class
        // helper.
        setFieldIfDifferent<long>(ref _ctlsizex, value, ColumnNames.CTLSIZEX);
      }
    }

    public long ctlsizey
    {
      get
      {
        return _ctlsizey;
      }
      set
      {
        setFieldIfDifferent<long>(ref _ctlsizey, value, ColumnNames.CTLSIZEY);
      }
    }

    public string fontfacename
    {
      get
      {
        return _fontfacename;
      }
      set
      {
        // String values pass to the helper as given; nothing here trims them or checks them
        // against the 32-character column width.
        setFieldIfDifferent<string>(ref _fontfacename, value, ColumnNames.FONTFACENAME);
      }
    }

    public long pointsize
    {
      get
      {
        return _pointsize;
      }
      set
      {
        setFieldIfDifferent<long>(ref _pointsize, value, ColumnNames.POINTSIZE);
      }
    }

    public long linespace
    {
      get
      {
        return _linespace;
      }
      set
      {
        setFieldIfDifferent<long>(ref _linespace, value, ColumnNames.LINESPACE);
      }
    }

    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
      }
    }

    public long extrainfo1
    {
      get
      {
        return _extrainfo1;
      }
      set
      {
        setFieldIfDifferent<long>(ref _extrainfo1, value, ColumnNames.EXTRAINFO1);
      }
    }

    
    #endregion

    #region -- Public Static Methods and Properties --

    /// <summary>
    /// Caches the class name, "formcontrol", equal to the table name literal in initTableDef only
    /// while the class keeps that name.
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(formcontrol).Name);

    #endregion

    #region -- Base Class Implementations --
    
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda captures this instance and binds its nine fields by reference in column order;
      // values the mapper writes bypass the setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref this._frmctlnum, Columns.FRMCTLNUM);
        objectMapper.MapColumn(ref this._controltype, Columns.CONTROLTYPE);
        objectMapper.MapColumn(ref this._ctlsizex, Columns.CTLSIZEX);
        objectMapper.MapColumn(ref this._ctlsizey, Columns.CTLSIZEY);
        objectMapper.MapColumn(ref this._fontfacename, Columns.FONTFACENAME);
        objectMapper.MapColumn(ref this._pointsize, Columns.POINTSIZE);
        objectMapper.MapColumn(ref this._linespace, Columns.LINESPACE);
        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
        objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero triggers key generation: an object with frmctlnum 0 gets a key from the generator,
      // while one holding 40 keeps 40.
      if( frmctlnum == 0 )
      {
        // Writing through the property sends the generated key through setFieldIfDifferent like
        // any other change; the data source name goes to the generator unchanged.
        frmctlnum = KeyGenerator.GenerateLegacyKey(dataSourceName,  LegacyKeys.FrmCtlNum );
      }
    }

    public override bool UseNonStandardKeyGeneration => false;
    
    #endregion
    
    #region - Column name constants -
    public static class ColumnNames
  {
    public const string FRMCTLNUM = "frmctlnum";
    public const string CONTROLTYPE = "controltype";
    public const string CTLSIZEX = "ctlsizex";
    public const string CTLSIZEY = "ctlsizey";
    public const string FONTFACENAME = "fontfacename";
    public const string POINTSIZE = "pointsize";
    public const string LINESPACE = "linespace";
    public const string FLAGS = "flags";
    public const string EXTRAINFO1 = "extrainfo1";
  }
  
  #endregion
    #region - Public Static Columns -
	/// <summary>
	/// Reading a field here runs formcontrol's static initializer first, so _tableDef is built
	/// before any column; initTableDef must not reach into Columns, or these would be created
	/// against a null definition.
	/// </summary>
	public static class Columns
    {
        /// <summary><see cref="DatabaseColumn"/> object for column frmctlnum.</summary>
        public static readonly IntegerColumn FRMCTLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FRMCTLNUM, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column controltype.</summary>
        public static readonly IntegerColumn CONTROLTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTROLTYPE, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column ctlsizex.</summary>
        public static readonly IntegerColumn CTLSIZEX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CTLSIZEX, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column ctlsizey.</summary>
        public static readonly IntegerColumn CTLSIZEY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CTLSIZEY, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column fontfacename.</summary>
        public static readonly CharColumn FONTFACENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FONTFACENAME, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column pointsize.</summary>
        public static readonly IntegerColumn POINTSIZE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POINTSIZE, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column linespace.</summary>
        public static readonly IntegerColumn LINESPACE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LINESPACE, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column flags.</summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

        /// <summary><see cref="DatabaseColumn"/> object for column extrainfo1.</summary>
        public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);

        /// <summary>Collection of <see cref="DatabaseColumn"/>s for all columns in formcontrol.</summary>
        public static readonly AllColumns All = DatabaseColumn.Create(FRMCTLNUM, CONTROLTYPE, CTLSIZEX, CTLSIZEY, FONTFACENAME, POINTSIZE, LINESPACE, FLAGS, EXTRAINFO1);
    }
    #endregion

    #region -- Private Static Variables --

    /// <summary>
    /// Built once during type initialization and shared by all instances and by Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    internal static TableDefinition initTableDef()
    {
        // Indexes refer to columns by position, so frmctlnum must remain columns[0];
        // fontfacename's Char 32 is the only sized column here.
        var columns = new[]
        {
         new ColumnDefinition("frmctlnum", DataType.Integer) { Property = "_frmctlnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 312 }
        ,new ColumnDefinition("controltype", DataType.Integer) { Property = "_controltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("ctlsizex", DataType.Integer) { Property = "_ctlsizex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("ctlsizey", DataType.Integer) { Property = "_ctlsizey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("fontfacename", DataType.Char, 32) { Property = "_fontfacename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("pointsize", DataType.Integer) { Property = "_pointsize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("linespace", DataType.Integer) { Property = "_linespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        ,new ColumnDefinition("extrainfo1", DataType.Integer) { Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };

        // Unique index on the primary key column alone, stored in the Data space.
        var indexes = new[]
        {
         new IndexDefinition("formcontrol1", new[] { columns[0] }, DbSpace.Data) { IsUnique = true }
        };

        // Both the table and its index are placed in the Data space, owned by "dranerel".
        return new TableDefinition("formcontrol", columns, indexes, DbSpace.Data, typeof(formcontrol), "dranerel");
    }
  
}
}
