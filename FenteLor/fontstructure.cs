/*
 * Maps the fontstructure table onto a serializable data object, with one font record per row and
 * 19 fields. The static initTableDef call builds the column, key and index schema once. The nested
 * Columns helpers look up their columns by name in that shared definition, so the names in the
 * schema, Columns, ColumnNames and the map action must all agree. Every property setter passes the
 * backing field and its column name to setFieldIfDifferent, and InitializeColumns binds each
 * backing field by reference to its column for the mapper. SetMaxnumKey fills a zero fontnum from
 * the legacy key generator and leaves a nonzero key alone.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// This is table definition class
  /// </summary>
  [Serializable()]
  public sealed class fontstructure : DataObject
  {
    #region Initializations
    /// <summary>
    /// Built once when the type is initialized and shared by all instances and by the nested
    /// Columns helpers, which resolve each of their columns against this definition by name.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    ///<summary>
    ///Gets the table definition
    ///</summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Returns the shared static definition rather than building a new one on each call, so the
      // base class sees the same schema object for every record of this type.
      return _tableDef;
    }
    #endregion Initializations

    #region Class Property Declarations
    /// <summary>
    /// Backing field for the primary key; a value of zero is what SetMaxnumKey treats as "no key
    /// assigned yet".
    /// </summary>
    private long _fontnum;
    public long fontnum
    {
      get { return this._fontnum; }
      // Each setter hands the backing field by reference together with its ColumnNames constant,
      // so the name passed must match a column defined in initTableDef; the same pattern repeats
      // for every property below.
      set { setFieldIfDifferent( ref _fontnum, value, ColumnNames.FONTNUM ); }
    }

    /// <summary>
    /// String fields start from the shared default string constant rather than null, so a new
    /// record already holds a value for its Char column before any setter runs; initTableDef
    /// declares this column 50 characters wide.
    /// </summary>
    private string _fontname = Common.Default.ONBASE_DEFAULT_STRING;
    public string fontname
    {
      get { return this._fontname; }
      set { setFieldIfDifferent( ref _fontname, value, ColumnNames.FONTNAME ); }
    }

    /// <summary>
    /// The schema declares this Char column 32 characters wide, narrower than fontname's 50, so the
    /// two string fields do not share a length limit.
    /// </summary>
    private string _fontfacename = Common.Default.ONBASE_DEFAULT_STRING;
    public string fontfacename
    {
      get { return this._fontfacename; }
      set { setFieldIfDifferent( ref _fontfacename, value, ColumnNames.FONTFACENAME ); }
    }

    /// <summary>
    /// Like the other numeric attributes from here down, this is held as a long in memory and
    /// declared as an Integer column, and it stays zero until it is set or mapped.
    /// </summary>
    private long _fontheight;
    public long fontheight
    {
      get { return this._fontheight; }
      set { setFieldIfDifferent( ref _fontheight, value, ColumnNames.FONTHEIGHT ); }
    }

    private long _fontwidth;
    public long fontwidth
    {
      get { return this._fontwidth; }
      set { setFieldIfDifferent( ref _fontwidth, value, ColumnNames.FONTWIDTH ); }
    }

    private long _fontescapement;
    public long fontescapement
    {
      get { return this._fontescapement; }
      set { setFieldIfDifferent( ref _fontescapement, value, ColumnNames.FONTESCAPEMENT ); }
    }

    private long _fontorientation;
    public long fontorientation
    {
      get { return this._fontorientation; }
      set { setFieldIfDifferent( ref _fontorientation, value, ColumnNames.FONTORIENTATION ); }
    }

    private long _fontweight;
    public long fontweight
    {
      get { return this._fontweight; }
      set { setFieldIfDifferent( ref _fontweight, value, ColumnNames.FONTWEIGHT ); }
    }

    private long _fontitalic;
    public long fontitalic
    {
      get { return this._fontitalic; }
      set { setFieldIfDifferent( ref _fontitalic, value, ColumnNames.FONTITALIC ); }
    }

    private long _fontunderline;
    public long fontunderline
    {
      get { return this._fontunderline; }
      set { setFieldIfDifferent( ref _fontunderline, value, ColumnNames.FONTUNDERLINE ); }
    }

    private long _fontstrikeout;
    public long fontstrikeout
    {
      get { return this._fontstrikeout; }
      set { setFieldIfDifferent( ref _fontstrikeout, value, ColumnNames.FONTSTRIKEOUT ); }
    }

    private long _fontcharset;
    public long fontcharset
    {
      get { return this._fontcharset; }
      set { setFieldIfDifferent( ref _fontcharset, value, ColumnNames.FONTCHARSET ); }
    }

    private long _fontoutprecision;
    public long fontoutprecision
    {
      get { return this._fontoutprecision; }
      set { setFieldIfDifferent( ref _fontoutprecision, value, ColumnNames.FONTOUTPRECISION ); }
    }

    private long _fontclipprecision;
    public long fontclipprecision
    {
      get { return this._fontclipprecision; }
      set { setFieldIfDifferent( ref _fontclipprecision, value, ColumnNames.FONTCLIPPRECISION ); }
    }

    private long _fontquality;
    public long fontquality
    {
      get { return this._fontquality; }
      set { setFieldIfDifferent( ref _fontquality, value, ColumnNames.FONTQUALITY ); }
    }

    private long _fontpitchandfamily;
    public long fontpitchandfamily
    {
      get { return this._fontpitchandfamily; }
      set { setFieldIfDifferent( ref _fontpitchandfamily, value, ColumnNames.FONTPITCHANDFAMILY ); }
    }

    private long _fontcolor;
    public long fontcolor
    {
      get { return this._fontcolor; }
      set { setFieldIfDifferent( ref _fontcolor, value, ColumnNames.FONTCOLOR ); }
    }

    private long _spacingtype;
    public long spacingtype
    {
      get { return this._spacingtype; }
      set { setFieldIfDifferent( ref _spacingtype, value, ColumnNames.SPACINGTYPE ); }
    }

    private long _interlinespacing;
    public long interlinespacing
    {
      get { return this._interlinespacing; }
      set { setFieldIfDifferent( ref _interlinespacing, value, ColumnNames.INTERLINESPACING ); }
    }
    #endregion Class Property Declarations

    #region Data Methods

    /// <summary>
    /// Cache for TableName, which stays null until the first read.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Gets the table name of this class.
    /// </summary>
    public static string TableName
    {
      get
      {
        // Computed lazily from the type's own name, which gives fontstructure, the same text
        // passed as the table name to TableDefinition in initTableDef; renaming the class would
        // change this value but not that string.
        if( _tableName == null )
          _tableName = typeof( fontstructure ).Name;
        return _tableName;
      }
    }

    ///<summary>
    ///Overridden the InitializeColumns method
    ///</summary>
    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
      // Registers a callback instead of mapping right away; because each field is passed by ref,
      // the mapper works on this instance's own backing fields rather than on copies. The lines
      // follow the column array in initTableDef, from index 0 through 18.
      builder.SetMapAction( ( objectMapper => {
          objectMapper.MapColumn( ref _fontnum, Columns.FONTNUM );
          objectMapper.MapColumn( ref _fontname, Columns.FONTNAME );
          objectMapper.MapColumn( ref _fontfacename, Columns.FONTFACENAME );
          objectMapper.MapColumn( ref _fontheight, Columns.FONTHEIGHT );
          objectMapper.MapColumn( ref _fontwidth, Columns.FONTWIDTH );
          objectMapper.MapColumn( ref _fontescapement, Columns.FONTESCAPEMENT );
          objectMapper.MapColumn( ref _fontorientation, Columns.FONTORIENTATION );
          objectMapper.MapColumn( ref _fontweight, Columns.FONTWEIGHT );
          objectMapper.MapColumn( ref _fontitalic, Columns.FONTITALIC );
          objectMapper.MapColumn( ref _fontunderline, Columns.FONTUNDERLINE );
          objectMapper.MapColumn( ref _fontstrikeout, Columns.FONTSTRIKEOUT );
          objectMapper.MapColumn( ref _fontcharset, Columns.FONTCHARSET );
          objectMapper.MapColumn( ref _fontoutprecision, Columns.FONTOUTPRECISION );
          objectMapper.MapColumn( ref _fontclipprecision, Columns.FONTCLIPPRECISION );
          objectMapper.MapColumn( ref _fontquality, Columns.FONTQUALITY );
          objectMapper.MapColumn( ref _fontpitchandfamily, Columns.FONTPITCHANDFAMILY );
          objectMapper.MapColumn( ref _fontcolor, Columns.FONTCOLOR );
          objectMapper.MapColumn( ref _spacingtype, Columns.SPACINGTYPE );
          // A column added to the schema needs a matching line here as well, or its field is never
          // bound to that column.
          objectMapper.MapColumn( ref _interlinespacing, Columns.INTERLINESPACING );
        } ) );
    }

    ///<summary>
    ///SetMaxnumKey
    ///</summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
      // Zero counts as unassigned. For example, a freshly created record with fontnum 0 gets a
      // generated key, while a record loaded with fontnum 12 keeps 12 and no key is requested.
      if( this.fontnum == 0 )
      {
        // Assigns through the property rather than the field, so the generated value goes through
        // setFieldIfDifferent with the FONTNUM column name like any other edit; the data source
        // name is passed on to the generator unchanged.
        this.fontnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.FontNum );
      }
    }

    /// <summary>
    /// UseNonStandardKeyGeneration.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Always false, declaring that this table does not use non-standard key generation; the
        // key value itself comes from SetMaxnumKey above.
        return false;
      }
    }

    #endregion Data Methods

    #region Table Definition

    /// <summary>
    ///initTableDef.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // The array size must equal the number of columns defined below, which is 19. Adding a
      // column means raising this count and adding matching entries to Columns, ColumnNames, All,
      // the property list and the map action.
      ColumnDefinition[] CDa = new ColumnDefinition[19];
      // Property holds the private backing field's name, leading underscore included, that carries
      // this column's value.
      CDa[0] = new ColumnDefinition( "fontnum", DataType.Integer );
      CDa[0].Property = "_fontnum";
      // fontnum is the only primary key column and the only entry with a nonzero MaxNumKey; every
      // other entry sets IsPrimary to false and MaxNumKey to 0.
      CDa[0].IsPrimary = true;
      CDa[0].IsIdentity = false;
      CDa[0].MaxNumKey = 45;

      // Char columns take an explicit width as the third argument; only fontname (50) and
      // fontfacename (32) are Char, and all the others are Integer.
      CDa[1] = new ColumnDefinition( "fontname", DataType.Char, 50 );
      CDa[1].Property = "_fontname";
      CDa[1].IsPrimary = false;
      CDa[1].IsIdentity = false;
      CDa[1].MaxNumKey = 0;

      CDa[2] = new ColumnDefinition( "fontfacename", DataType.Char, 32 );
      CDa[2].Property = "_fontfacename";
      CDa[2].IsPrimary = false;
      CDa[2].IsIdentity = false;
      CDa[2].MaxNumKey = 0;

      // Integer columns back the long fields; every entry from here through index 18 has the same
      // shape, and only the column name and property change.
      CDa[3] = new ColumnDefinition( "fontheight", DataType.Integer );
      CDa[3].Property = "_fontheight";
      CDa[3].IsPrimary = false;
      CDa[3].IsIdentity = false;
      CDa[3].MaxNumKey = 0;

      CDa[4] = new ColumnDefinition( "fontwidth", DataType.Integer );
      CDa[4].Property = "_fontwidth";
      CDa[4].IsPrimary = false;
      CDa[4].IsIdentity = false;
      CDa[4].MaxNumKey = 0;

      CDa[5] = new ColumnDefinition( "fontescapement", DataType.Integer );
      CDa[5].Property = "_fontescapement";
      CDa[5].IsPrimary = false;
      CDa[5].IsIdentity = false;
      CDa[5].MaxNumKey = 0;

      CDa[6] = new ColumnDefinition( "fontorientation", DataType.Integer );
      CDa[6].Property = "_fontorientation";
      CDa[6].IsPrimary = false;
      CDa[6].IsIdentity = false;
      CDa[6].MaxNumKey = 0;

      CDa[7] = new ColumnDefinition( "fontweight", DataType.Integer );
      CDa[7].Property = "_fontweight";
      CDa[7].IsPrimary = false;
      CDa[7].IsIdentity = false;
      CDa[7].MaxNumKey = 0;

      CDa[8] = new ColumnDefinition( "fontitalic", DataType.Integer );
      CDa[8].Property = "_fontitalic";
      CDa[8].IsPrimary = false;
      CDa[8].IsIdentity = false;
      CDa[8].MaxNumKey = 0;

      CDa[9] = new ColumnDefinition( "fontunderline", DataType.Integer );
      CDa[9].Property = "_fontunderline";
      CDa[9].IsPrimary = false;
      CDa[9].IsIdentity = false;
      CDa[9].MaxNumKey = 0;

      CDa[10] = new ColumnDefinition( "fontstrikeout", DataType.Integer );
      CDa[10].Property = "_fontstrikeout";
      CDa[10].IsPrimary = false;
      CDa[10].IsIdentity = false;
      CDa[10].MaxNumKey = 0;

      CDa[11] = new ColumnDefinition( "fontcharset", DataType.Integer );
      CDa[11].Property = "_fontcharset";
      CDa[11].IsPrimary = false;
      CDa[11].IsIdentity = false;
      CDa[11].MaxNumKey = 0;

      CDa[12] = new ColumnDefinition( "fontoutprecision", DataType.Integer );
      CDa[12].Property = "_fontoutprecision";
      CDa[12].IsPrimary = false;
      CDa[12].IsIdentity = false;
      CDa[12].MaxNumKey = 0;

      CDa[13] = new ColumnDefinition( "fontclipprecision", DataType.Integer );
      CDa[13].Property = "_fontclipprecision";
      CDa[13].IsPrimary = false;
      CDa[13].IsIdentity = false;
      CDa[13].MaxNumKey = 0;

      CDa[14] = new ColumnDefinition( "fontquality", DataType.Integer );
      CDa[14].Property = "_fontquality";
      CDa[14].IsPrimary = false;
      CDa[14].IsIdentity = false;
      CDa[14].MaxNumKey = 0;

      CDa[15] = new ColumnDefinition( "fontpitchandfamily", DataType.Integer );
      CDa[15].Property = "_fontpitchandfamily";
      CDa[15].IsPrimary = false;
      CDa[15].IsIdentity = false;
      CDa[15].MaxNumKey = 0;

      CDa[16] = new ColumnDefinition( "fontcolor", DataType.Integer );
      CDa[16].Property = "_fontcolor";
      CDa[16].IsPrimary = false;
      CDa[16].IsIdentity = false;
      CDa[16].MaxNumKey = 0;

      CDa[17] = new ColumnDefinition( "spacingtype", DataType.Integer );
      CDa[17].Property = "_spacingtype";
      CDa[17].IsPrimary = false;
      CDa[17].IsIdentity = false;
      CDa[17].MaxNumKey = 0;

      // Index 18 fills the last slot of the 19-element array.
      CDa[18] = new ColumnDefinition( "interlinespacing", DataType.Integer );
      CDa[18].Property = "_interlinespacing";
      CDa[18].IsPrimary = false;
      CDa[18].IsIdentity = false;
      CDa[18].MaxNumKey = 0;

      // A single index, built on the key column alone.
      IndexDefinition[] IDa = new IndexDefinition[1];
      IDa[0] = new IndexDefinition( "fontstructure1", new ColumnDefinition[] { CDa[0] }, DbSpace.Data );
      // Marked unique, matching fontnum's role as the sole primary key column.
      IDa[0].IsUnique = true;

      // Combines the column array and the index with the table name, the data space and this type;
      // the final string argument is passed through exactly as given.
      return new TableDefinition( "fontstructure", CDa, IDa, DbSpace.Data, typeof( fontstructure ), "dranerel" );
    }
    #endregion Table Definition

    /// <summary>
    /// Helper class used to access the data columns without using strings.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Gets the " fontnum " column.
      /// </summary>
      public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>( "fontnum", _tableDef );
      /// <summary>
      /// Gets the " fontname " column.
      /// </summary>
      public static readonly CharColumn FONTNAME = DatabaseColumn.Create<CharColumn>( "fontname", _tableDef );
      /// <summary>
      /// Gets the " fontfacename " column.
      /// </summary>
      public static readonly CharColumn FONTFACENAME = DatabaseColumn.Create<CharColumn>( "fontfacename", _tableDef );
      /// <summary>
      /// Gets the " fontheight " column.
      /// </summary>
      public static readonly IntegerColumn FONTHEIGHT = DatabaseColumn.Create<IntegerColumn>( "fontheight", _tableDef );
      /// <summary>
      /// Gets the " fontwidth " column.
      /// </summary>
      public static readonly IntegerColumn FONTWIDTH = DatabaseColumn.Create<IntegerColumn>( "fontwidth", _tableDef );
      /// <summary>
      /// Gets the " fontescapement " column.
      /// </summary>
      public static readonly IntegerColumn FONTESCAPEMENT = DatabaseColumn.Create<IntegerColumn>( "fontescapement", _tableDef );
      /// <summary>
      /// Gets the " fontorientation " column.
      /// </summary>
      public static readonly IntegerColumn FONTORIENTATION = DatabaseColumn.Create<IntegerColumn>( "fontorientation", _tableDef );
      /// <summary>
      /// Gets the " fontweight " column.
      /// </summary>
      public static readonly IntegerColumn FONTWEIGHT = DatabaseColumn.Create<IntegerColumn>( "fontweight", _tableDef );
      /// <summary>
      /// Gets the " fontitalic " column.
      /// </summary>
      public static readonly IntegerColumn FONTITALIC = DatabaseColumn.Create<IntegerColumn>( "fontitalic", _tableDef );
      /// <summary>
      /// Gets the " fontunderline " column.
      /// </summary>
      public static readonly IntegerColumn FONTUNDERLINE = DatabaseColumn.Create<IntegerColumn>( "fontunderline", _tableDef );
      /// <summary>
      /// Gets the " fontstrikeout " column.
      /// </summary>
      public static readonly IntegerColumn FONTSTRIKEOUT = DatabaseColumn.Create<IntegerColumn>( "fontstrikeout", _tableDef );
      /// <summary>
      /// Gets the " fontcharset " column.
      /// </summary>
      public static readonly IntegerColumn FONTCHARSET = DatabaseColumn.Create<IntegerColumn>( "fontcharset", _tableDef );
      /// <summary>
      /// Gets the " fontoutprecision " column.
      /// </summary>
      public static readonly IntegerColumn FONTOUTPRECISION = DatabaseColumn.Create<IntegerColumn>( "fontoutprecision", _tableDef );
      /// <summary>
      /// Gets the " fontclipprecision " column.
      /// </summary>
      public static readonly IntegerColumn FONTCLIPPRECISION = DatabaseColumn.Create<IntegerColumn>( "fontclipprecision", _tableDef );
      /// <summary>
      /// Gets the " fontquality " column.
      /// </summary>
      public static readonly IntegerColumn FONTQUALITY = DatabaseColumn.Create<IntegerColumn>( "fontquality", _tableDef );
      /// <summary>
      /// Gets the " fontpitchandfamily " column.
      /// </summary>
      public static readonly IntegerColumn FONTPITCHANDFAMILY = DatabaseColumn.Create<IntegerColumn>( "fontpitchandfamily", _tableDef );
      /// <summary>
      /// Gets the " fontcolor " column.
      /// </summary>
      public static readonly IntegerColumn FONTCOLOR = DatabaseColumn.Create<IntegerColumn>( "fontcolor", _tableDef );
      /// <summary>
      /// Gets the " spacingtype " column.
      /// </summary>
      public static readonly IntegerColumn SPACINGTYPE = DatabaseColumn.Create<IntegerColumn>( "spacingtype", _tableDef );
      /// <summary>
      /// Gets the " interlinespacing " column.
      /// </summary>
      public static readonly IntegerColumn INTERLINESPACING = DatabaseColumn.Create<IntegerColumn>( "interlinespacing", _tableDef );

      /// <summary>
      /// Gets all the columns for the table.
      /// </summary>
      public static readonly AllColumns All =
        DatabaseColumn.Create( new DatabaseColumn[]
                               {
                                  FONTNUM,FONTNAME,FONTFACENAME,FONTHEIGHT,FONTWIDTH,FONTESCAPEMENT,FONTORIENTATION,FONTWEIGHT,FONTITALIC,FONTUNDERLINE,FONTSTRIKEOUT,FONTCHARSET,FONTOUTPRECISION,FONTCLIPPRECISION,FONTQUALITY,FONTPITCHANDFAMILY,FONTCOLOR,SPACINGTYPE,
                                  INTERLINESPACING,
                               } );
    }

    /// <summary>
    /// Helper class used to access the data columns names without using strings.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The name of the " fontnum " column.
      /// </summary>
      public const string FONTNUM = "fontnum";
      /// <summary>
      /// The name of the " fontname " column.
      /// </summary>
      public const string FONTNAME = "fontname";
      /// <summary>
      /// The name of the " fontfacename " column.
      /// </summary>
      public const string FONTFACENAME = "fontfacename";
      /// <summary>
      /// The name of the " fontheight " column.
      /// </summary>
      public const string FONTHEIGHT = "fontheight";
      /// <summary>
      /// The name of the " fontwidth " column.
      /// </summary>
      public const string FONTWIDTH = "fontwidth";
      /// <summary>
      /// The name of the " fontescapement " column.
      /// </summary>
      public const string FONTESCAPEMENT = "fontescapement";
      /// <summary>
      /// The name of the " fontorientation " column.
      /// </summary>
      public const string FONTORIENTATION = "fontorientation";
      /// <summary>
      /// The name of the " fontweight " column.
      /// </summary>
      public const string FONTWEIGHT = "fontweight";
      /// <summary>
      /// The name of the " fontitalic " column.
      /// </summary>
      public const string FONTITALIC = "fontitalic";
      /// <summary>
      /// The name of the " fontunderline " column.
      /// </summary>
      public const string FONTUNDERLINE = "fontunderline";
      /// <summary>
      /// The name of the " fontstrikeout " column.
      /// </summary>
      public const string FONTSTRIKEOUT = "fontstrikeout";
      /// <summary>
      /// The name of the " fontcharset " column.
      /// </summary>
      public const string FONTCHARSET = "fontcharset";
      /// <summary>
      /// The name of the " fontoutprecision " column.
      /// </summary>
      public const string FONTOUTPRECISION = "fontoutprecision";
      /// <summary>
      /// The name of the " fontclipprecision " column.
      /// </summary>
      public const string FONTCLIPPRECISION = "fontclipprecision";
      /// <summary>
      /// The name of the " fontquality " column.
      /// </summary>
      public const string FONTQUALITY = "fontquality";
      /// <summary>
      /// The name of the " fontpitchandfamily " column.
      /// </summary>
      public const string FONTPITCHANDFAMILY = "fontpitchandfamily";
      /// <summary>
      /// The name of the " fontcolor " column.
      /// </summary>
      public const string FONTCOLOR = "fontcolor";
      /// <summary>
      /// The name of the " spacingtype " column.
      /// </summary>
      public const string SPACINGTYPE = "spacingtype";
      /// <summary>
      /// The name of the " interlinespacing " column.
      /// </summary>
      public const string INTERLINESPACING = "interlinespacing";

    }
  }
}
