/*
 * Maps one row of roitextoverlay, fourteen columns holding an overlay's name and text plus its
 * placement, font, scale and flag values, to an object. The schema, including fixed lengths for
 * the two CHAR columns and the VARCHAR text, is built once by initTableDef into the static
 * _tableDef, which both GetTableDefinition and the Columns handles read. InitializeColumns binds
 * the backing fields to the column handles, while the public properties send writes through
 * setFieldIfDifferent. SetMaxnumKey fills roitextoverlaynum from a legacy counter when it is still
 * zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
[Serializable()]
public sealed class roitextoverlay : DataObject
{
    /// <summary>
    /// Columns for the roitextoverlay table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// Reading _tableDef here triggers the outer class's static initializer, so the definition
        /// exists before the first handle is made; initTableDef reads only ColumnNames constants,
        /// which are compile-time literals, so it never depends on Columns.
        /// </summary>
        public static readonly IntegerColumn ROITEXTOVERLAYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROITEXTOVERLAYNUM, _tableDef);
        /// <summary>
        /// OVERLAYNAME and FONTNAME use CharColumn and OVERLAYTEXT uses VarcharColumn, matching
        /// DataType.CHAR and DataType.VARCHAR in initTableDef; the other eleven handles are
        /// IntegerColumn.
        /// </summary>
        public static readonly CharColumn OVERLAYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.OVERLAYNAME, _tableDef);
        public static readonly VarcharColumn OVERLAYTEXT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OVERLAYTEXT, _tableDef);
        public static readonly IntegerColumn ANCHORPOINT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ANCHORPOINT, _tableDef);
        public static readonly IntegerColumn XOFFSET = DatabaseColumn.Create<IntegerColumn>(ColumnNames.XOFFSET, _tableDef);
        public static readonly IntegerColumn YOFFSET = DatabaseColumn.Create<IntegerColumn>(ColumnNames.YOFFSET, _tableDef);
        public static readonly IntegerColumn MAXWIDTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXWIDTH, _tableDef);
        public static readonly CharColumn FONTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FONTNAME, _tableDef);
        public static readonly IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FONTSIZE, _tableDef);
        public static readonly IntegerColumn FONTCOLOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FONTCOLOR, _tableDef);
        public static readonly IntegerColumn FONTOPACITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FONTOPACITY, _tableDef);
        public static readonly IntegerColumn FONTROTATION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FONTROTATION, _tableDef);
        public static readonly IntegerColumn SCALE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCALE, _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// All gathers the fourteen handles in the same order used by the fields, the map action
        /// and the definition array; a new column has to be added to each of these lists and to
        /// ColumnNames.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(ROITEXTOVERLAYNUM, OVERLAYNAME, OVERLAYTEXT, ANCHORPOINT, XOFFSET, YOFFSET, MAXWIDTH, FONTNAME, FONTSIZE, FONTCOLOR, FONTOPACITY, FONTROTATION, SCALE, FLAGS);
    }
    /// <summary>
    /// Column names for the roitextoverlay table.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
        /// These are the database column names; the setters pass matching literal strings rather
        /// than these constants, so a rename has to change both.
        /// </summary>
        public const string ROITEXTOVERLAYNUM = "roitextoverlaynum";
        public const string OVERLAYNAME = "overlayname";
        public const string OVERLAYTEXT = "overlaytext";
        public const string ANCHORPOINT = "anchorpoint";
        public const string XOFFSET = "xoffset";
        public const string YOFFSET = "yoffset";
        public const string MAXWIDTH = "maxwidth";
        public const string FONTNAME = "fontname";
        public const string FONTSIZE = "fontsize";
        public const string FONTCOLOR = "fontcolor";
        public const string FONTOPACITY = "fontopacity";
        public const string FONTROTATION = "fontrotation";
        public const string SCALE = "scale";
        public const string FLAGS = "flags";
    }
    /// <summary>
    /// One definition per type, built when the class is first initialized and returned unchanged by
    /// every call of GetTableDefinition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    long _roitextoverlaynum;
    /// <summary>
    /// The three string fields start at the shared default string from Common.Default; the eleven
    /// long fields start at zero.
    /// </summary>
    string _overlayname = Common.Default.ONBASE_DEFAULT_STRING;
    string _overlaytext = Common.Default.ONBASE_DEFAULT_STRING;
    long _anchorpoint;
    long _xoffset;
    long _yoffset;
    long _maxwidth;
    string _fontname = Common.Default.ONBASE_DEFAULT_STRING;
    long _fontsize;
    long _fontcolor;
    long _fontopacity;
    long _fontrotation;
    long _scale;
    long _flags;
    static string _tableName;

    public long roitextoverlaynum
    {
        get
        {
            return _roitextoverlaynum;
        }
        set
        {
            // Every setter passes the backing field by reference and the column name string to
            // setFieldIfDifferent; the map action below bypasses these setters and hands the
            // fields to the mapper directly.
            this.setFieldIfDifferent(ref _roitextoverlaynum, value, "roitextoverlaynum");
        }
    }
    public string overlayname
    {
        get
        {
            return _overlayname;
        }
        set
        {
            // The lengths declared in initTableDef, 100 for overlayname, 64000 for overlaytext and
            // 50 for fontname, are not applied in these setters, which pass the value on to
            // setFieldIfDifferent as received.
            this.setFieldIfDifferent(ref _overlayname, value, "overlayname");
        }
    }
    public string overlaytext
    {
        get
        {
            return _overlaytext;
        }
        set
        {
            this.setFieldIfDifferent(ref _overlaytext, value, "overlaytext");
        }
    }
    public long anchorpoint
    {
        get
        {
            return _anchorpoint;
        }
        set
        {
            // anchorpoint, xoffset, yoffset and maxwidth are stored as plain longs; nothing in
            // this class constrains their range or sign.
            this.setFieldIfDifferent(ref _anchorpoint, value, "anchorpoint");
        }
    }
    public long xoffset
    {
        get
        {
            return _xoffset;
        }
        set
        {
            this.setFieldIfDifferent(ref _xoffset, value, "xoffset");
        }
    }
    public long yoffset
    {
        get
        {
            return _yoffset;
        }
        set
        {
            this.setFieldIfDifferent(ref _yoffset, value, "yoffset");
        }
    }
    public long maxwidth
    {
        get
        {
            return _maxwidth;
        }
        set
        {
            this.setFieldIfDifferent(ref _maxwidth, value, "maxwidth");
        }
    }
    public string fontname
    {
        get
        {
            return _fontname;
        }
        set
        {
            this.setFieldIfDifferent(ref _fontname, value, "fontname");
        }
    }
    public long fontsize
    {
        get
        {
            return _fontsize;
        }
        set
        {
            this.setFieldIfDifferent(ref _fontsize, value, "fontsize");
        }
    }
    public long fontcolor
    {
        get
        {
            return _fontcolor;
        }
        set
        {
            // fontcolor, fontopacity, fontrotation, scale and flags are likewise stored as given,
            // with no conversion or range check in this class.
            this.setFieldIfDifferent(ref _fontcolor, value, "fontcolor");
        }
    }
    public long fontopacity
    {
        get
        {
            return _fontopacity;
        }
        set
        {
            this.setFieldIfDifferent(ref _fontopacity, value, "fontopacity");
        }
    }
    public long fontrotation
    {
        get
        {
            return _fontrotation;
        }
        set
        {
            this.setFieldIfDifferent(ref _fontrotation, value, "fontrotation");
        }
    }
    public long scale
    {
        get
        {
            return _scale;
        }
        set
        {
            this.setFieldIfDifferent(ref _scale, value, "scale");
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
            this.setFieldIfDifferent(ref _flags, value, "flags");
        }
    }

    /// <summary>
    /// The table this object contains data for.
    /// </summary>
    public static string TableName
    {
        get
        {
            // Cached on first read from typeof(roitextoverlay).Name, which equals the table name
            // string in initTableDef; renaming the class would change this value but not the
            // definition.
            if (_tableName == null)
            {
                _tableName = typeof (roitextoverlay).Name;
            }
            return _tableName; 
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The map action captures this instance and passes each of the fourteen fields by
        // reference with its handle, so the mapper reaches them without going through the property
        // setters.
        builder.SetMapAction((objectMapper) => {
            objectMapper.MapColumn(ref _roitextoverlaynum, Columns.ROITEXTOVERLAYNUM);
            objectMapper.MapColumn(ref _overlayname, Columns.OVERLAYNAME);
            objectMapper.MapColumn(ref _overlaytext, Columns.OVERLAYTEXT);
            objectMapper.MapColumn(ref _anchorpoint, Columns.ANCHORPOINT);
            objectMapper.MapColumn(ref _xoffset, Columns.XOFFSET);
            objectMapper.MapColumn(ref _yoffset, Columns.YOFFSET);
            objectMapper.MapColumn(ref _maxwidth, Columns.MAXWIDTH);
            objectMapper.MapColumn(ref _fontname, Columns.FONTNAME);
            objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
            objectMapper.MapColumn(ref _fontcolor, Columns.FONTCOLOR);
            objectMapper.MapColumn(ref _fontopacity, Columns.FONTOPACITY);
            objectMapper.MapColumn(ref _fontrotation, Columns.FONTROTATION);
            objectMapper.MapColumn(ref _scale, Columns.SCALE);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
        // Only a zero key is replaced, so an object loaded from the table or given a key earlier
        // keeps it, and repeated calls do not take further counter values.
        if (roitextoverlaynum == 0)
        {
                // The key comes from the legacy counter named by LegacyKeys.RoiTextOverlayNum for
                // the given data source.
                // This assigns through the property rather than the field, unlike the map action.
                roitextoverlaynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RoiTextOverlayNum);
        }
    }

    public override bool UseNonStandardKeyGeneration 
    {
        get
        {
            return false;
        }
    }

    internal static TableDefinition initTableDef()
    {
        var columns = new ColumnDefinition[]
        {
            new ColumnDefinition(roitextoverlay.ColumnNames.ROITEXTOVERLAYNUM, DataType.INTEGER)
            {
                // Only this column is primary, and only it carries a nonzero MaxNumKey; Property
                // holds the private field name with its underscore, not the public property name.
                Property = "_roitextoverlaynum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 879 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.OVERLAYNAME, DataType.CHAR, 100)
            {
                Property = "_overlayname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.OVERLAYTEXT, DataType.VARCHAR, 64000)
            {
                Property = "_overlaytext",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.ANCHORPOINT, DataType.INTEGER)
            {
                Property = "_anchorpoint",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.XOFFSET, DataType.INTEGER)
            {
                Property = "_xoffset",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.YOFFSET, DataType.INTEGER)
            {
                Property = "_yoffset",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.MAXWIDTH, DataType.INTEGER)
            {
                Property = "_maxwidth",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.FONTNAME, DataType.CHAR, 50)
            {
                Property = "_fontname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.FONTSIZE, DataType.INTEGER)
            {
                Property = "_fontsize",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.FONTCOLOR, DataType.INTEGER)
            {
                Property = "_fontcolor",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.FONTOPACITY, DataType.INTEGER)
            {
                Property = "_fontopacity",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.FONTROTATION, DataType.INTEGER)
            {
                Property = "_fontrotation",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.SCALE, DataType.INTEGER)
            {
                Property = "_scale",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(roitextoverlay.ColumnNames.FLAGS, DataType.INTEGER)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
        };

        // The single index is unique on columns[0], roitextoverlaynum, so it relies on the primary
        // key staying first in the array; no other column is indexed.
        var indexes = new IndexDefinition[]
        {
            new IndexDefinition("roitextoverlay1", new ColumnDefinition[]{columns[0]}, DbSpace.DRANEREL_DYNAMIC_CIM_BLOB)
            {
                IsUnique = true,        
            },
        };

          // The table is placed in the same DbSpace as its index, and typeof(roitextoverlay) ties
          // the definition to this class.
          return new TableDefinition("roitextoverlay",
          columns,
          indexes,
          DbSpace.DRANEREL_DYNAMIC_CIM_BLOB,
          typeof(roitextoverlay),
          "dranerel");
    }

    /// <summary>
    /// A new instance starts with roitextoverlaynum at zero, which is the state SetMaxnumKey checks
    /// for before generating a key.
    /// </summary>
    public roitextoverlay()
    {
    }
}
}
