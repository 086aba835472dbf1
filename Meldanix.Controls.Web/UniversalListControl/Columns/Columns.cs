/*
 * Describes the columns of a list control. ColumnBase holds every column setting, Column and
 * CheckBoxColumn are constructor chains that fill in defaults, and ColumnCollection keeps columns
 * unique by a case-insensitive Key. Every constructor overload ends in the ten-argument ColumnBase
 * constructor, which assigns each setting once. Setting KeywordDataType also chooses BackedType.
 * DataFormatString and CssClass are recomputed from KeywordDataType on every read, so that one
 * assignment changes the type, format and alignment a column reports.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Meldanix.Keywords;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.UniversalListControl.Columns
{
    /// <summary>
    /// Column whose Type is always CheckBox; DataType reports bool whether the default value is
    /// false, as the shorter constructors pass, or null.
    /// </summary>
    public class CheckBoxColumn : ColumnBase
    {
        public CheckBoxColumn()
            : this(string.Empty, false, ColumnVisibility.VisibleOnClient, string.Empty)
        { }

        public CheckBoxColumn(string key, Boolean editable, ColumnVisibility visibility, string caption)
            : this(key, editable, visibility, caption, false)
        { }

        public CheckBoxColumn(string key, Boolean editable, ColumnVisibility visibility, string caption, Boolean? defaultValue)
            : base(key, editable, visibility, caption, ColumnType.CheckBox, defaultValue)
        { }
    }

    /// <summary>
    /// General column of Type Default; the shorter overloads give not editable, visible on the
    /// client, unbound, an empty caption and an empty-string default value, so DataType reports
    /// string.
    /// </summary>
    public class Column : ColumnBase
    {
        public Column()
            : this(String.Empty, false, ColumnVisibility.VisibleOnClient, string.Empty)
        { }

        public Column(string key, Boolean editable, ColumnVisibility visibility, string caption)
            : this(key, editable, visibility, false, caption, string.Empty)
        { }

        public Column(string key, Boolean editable, ColumnVisibility visibility, string caption, string defaultValue)
            : this(key, editable, visibility, false, caption, ColumnType.Default, defaultValue, System.Web.UI.WebControls.HorizontalAlign.NotSet, -1, Unit.Empty)
        { }

        public Column(string key, Boolean editable, ColumnVisibility visibility, Boolean isBound, string caption)
            : this(key, editable, visibility, isBound, caption, string.Empty)
        { }

        public Column(string key, Boolean editable, ColumnVisibility visibility, Boolean isBound, string caption, string defaultValue)
            : this(key, editable, visibility, isBound, caption, ColumnType.Default, defaultValue, System.Web.UI.WebControls.HorizontalAlign.NotSet, -1, Unit.Empty)
        { }

        /// <summary>
        /// A read-only column by named settings; localize is the isBound flag (the workflow select
        /// list passes the same columns bound exactly where the queue administration list localizes).
        /// </summary>
        public Column(string key, ColumnVisibility visibility = ColumnVisibility.VisibleOnClient, string caption = "", Boolean localize = true, Unit width = default(Unit))
            : this(key, false, visibility, localize, caption, ColumnType.Default, string.Empty, System.Web.UI.WebControls.HorizontalAlign.NotSet, -1, width)
        { }

        /// <summary>
        /// Every other Column constructor ends here; the shorter ones pass HorizontalAlign.NotSet,
        /// a display order of -1 and Unit.Empty.
        /// </summary>
        public Column(string key, Boolean editable, ColumnVisibility visibility, Boolean isBound, string caption, ColumnType type, object defaultValue, System.Web.UI.WebControls.HorizontalAlign alignment, int displayOrder, Unit width)
            : base(key, editable, visibility, isBound, caption, ColumnType.Default, defaultValue, alignment, displayOrder, width)
        {}
    }

    public abstract class ColumnBase
    {
        /// <summary>
        /// DefaultValue stays null here, so DataType reports object until a default is assigned.
        /// </summary>
        public ColumnBase()
            : this(String.Empty, false, ColumnVisibility.VisibleOnClient, string.Empty, ColumnType.Default, null)
        { }

        public ColumnBase(string key, Boolean editable, ColumnVisibility visibility, string caption)
            : this(key, editable, visibility, caption, ColumnType.Default, null)
        { }

        public ColumnBase(string key, Boolean editable, ColumnVisibility visibility, string caption, ColumnType type, object defaultValue)
            : this(key, editable, visibility, false, caption, type, defaultValue, System.Web.UI.WebControls.HorizontalAlign.NotSet, -1, Unit.Empty)
        { }

        private bool _isBoundColumn = false;
        /// <summary>
        /// Starts as string and changes only through the BackedType setter or a KeywordDataType
        /// assignment that maps to a type.
        /// </summary>
        private System.Type _backedType = typeof(System.String);
        private KeywordDataType _keywordDataType;

        public ColumnBase(string key, bool editable, ColumnVisibility visibility, bool isBound, string caption, ColumnType type, object defaultValue, HorizontalAlign alignment, int displayOrder, Unit width)
        {
            this.Key = key;
            this.Editable = editable;
            this.Visibility = visibility;
            this.IsBoundColumn = isBound;
            this.Caption = caption;
            this.Type = type;
            this.DefaultValue = defaultValue;
            this.Alignment = alignment;
            this.DisplayOrder = displayOrder;
            this.Width = width;
        }

        public string Attribute { get; set; }

        public HorizontalAlign Alignment { get; set; }

        public string Caption { get; set; }

        public string Tooltip { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// Derived, not stored: the runtime type of DefaultValue wins, then CheckBox columns report
        /// bool, and anything else reports object. For example, a default of 5 gives Int32 even on
        /// a CheckBox column.
        /// </summary>
        public Type DataType
        {
            get
            {
                if (this.DefaultValue != null)
                {
                    return this.DefaultValue.GetType();
                }
                else if (this.Type == ColumnType.CheckBox)
                {
                    return typeof(bool);
                }
                else
                {
                    return typeof(object);
                }
            }
        }
        public object DefaultValue { get; set; }

        public int DisplayOrder { get; set; }

        public Boolean Editable { get; set; }

        public string Key { get; set; }

        /// <summary>
        /// Can be changed only inside ColumnBase and its subclasses, so outside code sees the kind
        /// fixed at construction.
        /// </summary>
        public ColumnType Type { get; protected set; }

        public ColumnVisibility Visibility { get; set; }

        public Unit Width { get; set; }

        public bool IsBoundColumn
        {
            get { return _isBoundColumn; }
            set { _isBoundColumn = value; }
        }

        public long KeywordTypeId { get; set; }

        public KeywordDataType KeywordDataType
        {
            get
            {
                return _keywordDataType;
            }
            set
            {
                _keywordDataType = value;
                // Only the listed kinds change BackedType, and Money and Value share the decimal
                // mapping; any other kind leaves it as it was, so assigning such a kind after
                // Number keeps Int32.
                switch (_keywordDataType)
                {
                    case KeywordDataType.SIN:
                        this.BackedType = typeof(System.Decimal);
                        break;
                    case KeywordDataType.Number:
                        this.BackedType = typeof(System.Int32);
                        break;
                    case KeywordDataType.Money:
                    case KeywordDataType.Value:
                        this.BackedType = typeof(System.Decimal);
                        break;
                    case KeywordDataType.Timespan:
                        this.BackedType = typeof(System.Single);
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        this.BackedType = typeof(System.DateTime);
                        break;
                }
            }
        }
        /// <summary>
        /// Returns a .NET composite format string, or an empty string for kinds not listed, Value
        /// among them. The number after the comma is a field width: "{0,20:0}" rounds to a whole
        /// number and right-aligns in 20 characters, so 42.7 becomes 18 spaces then 43.
        /// </summary>
        public string DataFormatString
        {
            get
            {
                string val = "";

                switch (this.KeywordDataType)
                {

                    case KeywordDataType.SIN:
                        val = "{0,20:0}";
                        break;
                    case KeywordDataType.Number:
                        val = "{0,0:0}";
                        break;
                    case KeywordDataType.Timespan:
                        val = "{0,30:0.000000}";
                        break;
                    case KeywordDataType.Money:
                        val = "{0,30:c}";
                        break;
                    case KeywordDataType.Date:
                        val = "{0:d}";
                        break;
                    case KeywordDataType.DateTime:
                        val = "{0:G}";
                        break;
                }
                return val;
            }
        }

        /// <summary>
        /// A right-to-left locale gives "Right" for every column; otherwise the numeric kinds get
        /// "Right", and dates, text and any other kind get "Left". The locale is checked on each
        /// read.
        /// </summary>
        public string CssClass
        {
            get
            {
                string val = "Left";

                if (Meldanix.Applications.Web.Utilities.Locale.IsRTL)
                {
                    val = "Right";
                }
                else
                {
                    switch (this.KeywordDataType)
                    {
                        case KeywordDataType.SIN:
                        case KeywordDataType.Value:
                        case KeywordDataType.Number:
                        case KeywordDataType.Timespan:
                        case KeywordDataType.Money:
                            val = "Right";
                            break;
                    }
                }

                return val;
            }
        }

        /// <summary>
        /// Held as an int; the IDOL sort parameterization sends it as displayColumnType and
        /// compares it with the ColumnType.Keyword value.
        /// </summary>
        public int SortColumnType { get; set; }

        public System.Type BackedType
        {
            get { return this._backedType; }
            set { this._backedType = value; }
        }
    }

    /// <summary>
    /// List of columns in which Key, compared without regard to case, identifies one column.
    /// </summary>
    public class ColumnCollection : List<Meldanix.Controls.Web.UniversalListControl.Columns.ColumnBase>
    {
        /// <summary>
        /// One shared instance built by the static constructor; it is an ordinary list, so anything
        /// added to it is seen by every user of Empty.
        /// </summary>
        public static ColumnCollection Empty;
        static ColumnCollection()
        {
            Empty = new ColumnCollection();
        }
        /// <summary>
        /// Returns null when no column has the key; the inherited int indexer still throws for an
        /// out-of-range index.
        /// </summary>
        public ColumnBase this[string key]
        {
            get
            {
                int index = this.IndexOf(key);

                if (index != -1)
                    return this[index];

                return null;
            }
        }

        /// <summary>
        /// A column whose key is already present, ignoring case, replaces the old one at the same
        /// position, so adding "Name" then "NAME" leaves one column. This hides List.Add rather
        /// than overriding it, so a call through a List&lt;ColumnBase&gt; reference appends without
        /// the check.
        /// </summary>
        public new void Add(ColumnBase column)
        {
            int index = this.IndexOf(column.Key);
            if (index == -1)
                base.Add(column);
            else
                this[index] = column;
        }

        /// <summary>
        /// Linear scan using string.Compare with ignoreCase, which follows the current culture. It
        /// returns the first match or -1, and a null key matches a column whose Key is null.
        /// </summary>
        public virtual int IndexOf(string key)
        {
            for (int i = 0; i < this.Count; i++)
                if (string.Compare(this[i].Key, key, true) == 0)
                    return i;

            return -1;
        }

        /// <summary>
        /// Hands the string to the shared localizer, with HTML escaping unless the caller picks
        /// another escape type.
        /// </summary>
        protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML)
        {
            return MeldanixWebUtility.LocalizeStrings.Instance.Localize(StringToLocalize, escapeType);
        }
    }
}
