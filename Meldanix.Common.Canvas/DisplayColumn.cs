/*
 * Holds a list column's settings as named element properties that the client reads, so each
 * property reads and writes the element's own store rather than a field. The constructors set the
 * common flags, and everything else is set afterwards through the properties. Reads go through
 * three private helpers that turn a missing property into null, false or zero, so a setting never
 * written still answers with a default. Setting IsVisible writes two property names at once, so
 * the two stay equal when changed through it.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Common.Canvas
{
    /// <summary>
    /// A column of a list the client shows: the element property it displays (IndexName, sent as
    /// "name"), its heading ("label"), width and how its values are shown. Every setting is an
    /// element property under the name the client reads, so the column goes to the client as it is.
    /// </summary>
    public partial class DisplayColumn : Element
    {
        /// <summary>
        /// Makes a column with width zero; the longer constructor's defaults apply, so it is
        /// sortable and visible with every other listed flag off.
        /// </summary>
        public DisplayColumn(string indexName, string heading)
            : this(indexName, heading, 0L)
        {
        }

        /// <summary>
        /// Writes each argument through its property, so the element holds all these names from the
        /// start, false and zero values included; flags not taken here, such as IsTime, IsFloat or
        /// IsBool, stay unset and read as false until set.
        /// </summary>
        public DisplayColumn(string indexName, string heading, long width, bool isDate = false, bool isDateTime = false,
            bool isIcon = false, bool isSortable = true, bool isLong = false, bool isMarkup = false,
            bool isCurrency = false, bool isInteger = false)
            : base("DisplayColumn")
        {
            IndexName = indexName;
            Heading = heading;
            Width = width;
            IsDate = isDate;
            IsDateTime = isDateTime;
            IsIcon = isIcon;
            IsSortable = isSortable;
            IsLong = isLong;
            IsMarkup = isMarkup;
            IsCurrency = isCurrency;
            IsInteger = isInteger;
            // Every new column starts visible; going through the setter also writes the second
            // visibility name.
            IsVisible = true;
        }

        public string IndexName { get { return GetString("name"); } set { SetPropertyDirect("name", value); } }
        public string Heading { get { return GetString("label"); } set { SetPropertyDirect("label", value); } }
        /// <summary>
        /// Reads zero when unset, through GetLong; the two-argument constructor stores zero
        /// explicitly.
        /// </summary>
        public long Width { get { return GetLong("width"); } set { SetPropertyDirect("width", value); } }
        /// <summary>
        /// Stored under "Group", capitalised unlike most names here.
        /// </summary>
        public long GroupIndex { get { return GetLong("Group"); } set { SetPropertyDirect("Group", value); } }
        public long FilterType { get { return GetLong("filtertype"); } set { SetPropertyDirect("filtertype", value); } }
        public long FilterIndex { get { return GetLong("filterindex"); } set { SetPropertyDirect("filterindex", value); } }
        public string ResourceKey { get { return GetString("resourcekey"); } set { SetPropertyDirect("resourcekey", value); } }
        /// <summary>
        /// Null when unset or when the stored value is not an Element, because the getter uses as.
        /// </summary>
        public Element CurrencyFormat { get { return GetProperty("currencyFormat") as Element; } set { SetPropertyDirect("currencyFormat", value); } }

        /// <summary>
        /// How the client sizes the column; null leaves it to the client.
        /// </summary>
        public SizeInfo Size { get { return GetProperty("sizeInfo") as SizeInfo; } set { SetPropertyDirect("sizeInfo", value); } }

        public bool IsDate { get { return GetBool("isdate"); } set { SetPropertyDirect("isdate", value); } }
        public bool IsDateTime { get { return GetBool("isdatetime"); } set { SetPropertyDirect("isdatetime", value); } }
        public bool IsTime { get { return GetBool("istime"); } set { SetPropertyDirect("istime", value); } }
        public bool IsIcon { get { return GetBool("isicon"); } set { SetPropertyDirect("isicon", value); } }
        public bool IsSortable { get { return GetBool("issortable"); } set { SetPropertyDirect("issortable", value); } }
        public bool IsLong { get { return GetBool("islong"); } set { SetPropertyDirect("islong", value); } }
        public bool IsMarkup { get { return GetBool("ismarkup"); } set { SetPropertyDirect("ismarkup", value); } }
        /// <summary>
        /// IsCurrency and IsInteger are stored under mixed-case names, isCurrency and isInteger,
        /// unlike the other lowercase flags.
        /// </summary>
        public bool IsCurrency { get { return GetBool("isCurrency"); } set { SetPropertyDirect("isCurrency", value); } }
        public bool IsInteger { get { return GetBool("isInteger"); } set { SetPropertyDirect("isInteger", value); } }
        public bool IsFloat { get { return GetBool("isfloat"); } set { SetPropertyDirect("isfloat", value); } }
        public bool IsDecimal { get { return GetBool("isdecimal"); } set { SetPropertyDirect("isdecimal", value); } }
        public bool IsBool { get { return GetBool("isbool"); } set { SetPropertyDirect("isbool", value); } }
        public bool IsResource { get { return GetBool("isresource"); } set { SetPropertyDirect("isresource", value); } }
        public bool IsScrollTipField { get { return GetBool("isscrolltipfield"); } set { SetPropertyDirect("isscrolltipfield", value); } }
        public bool TextWrapping { get { return GetBool("textwrap"); } set { SetPropertyDirect("textwrap", value); } }
        public bool DisableFiltering { get { return GetBool("disablefiltering"); } set { SetPropertyDirect("disablefiltering", value); } }
        /// <summary>
        /// Stored under the Pascal-case name "HasToolTip".
        /// </summary>
        public bool HasToolTip { get { return GetBool("HasToolTip"); } set { SetPropertyDirect("HasToolTip", value); } }

        /// <summary>
        /// How the column's values are aligned; Left when not set.
        /// </summary>
        public global::Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas.CoreAbsHorizontalAlignment ContentHorizontalAlignment
        {
            get
            {
                object value = GetProperty("ContentHorizontalAlignment");
                // An unset property gives default, the enum's zero value; a stored value has to be
                // a boxed CoreAbsHorizontalAlignment, or the unboxing cast throws
                // InvalidCastException.
                return value != null ? (global::Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas.CoreAbsHorizontalAlignment)value : default;
            }
            set { SetPropertyDirect("ContentHorizontalAlignment", value); }
        }

        public bool IsVisible
        {
            // Only "isvisible" is read back; "visible" is written but never read here.
            get { return GetBool("isvisible"); }
            set
            {
                SetPropertyDirect("isvisible", value);
                SetPropertyDirect("visible", value);
            }
        }

        /// <summary>
        /// Null when the property is missing or holds something other than a string; no conversion
        /// is attempted.
        /// </summary>
        private string GetString(string name)
        {
            return GetProperty(name) as string;
        }

        /// <summary>
        /// A missing value gives false; anything else goes through Convert.ToBoolean, so a stored
        /// "True" string reads as true and text that is not a boolean throws FormatException.
        /// </summary>
        private bool GetBool(string name)
        {
            object value = GetProperty(name);
            return value != null && Convert.ToBoolean(value);
        }

        /// <summary>
        /// A missing value gives zero; anything else goes through Convert.ToInt64, so an int 120 or
        /// the string "120" both read as 120, and a value beyond the long range throws
        /// OverflowException.
        /// </summary>
        private long GetLong(string name)
        {
            object value = GetProperty(name);
            return value != null ? Convert.ToInt64(value) : 0L;
        }
    }
}
