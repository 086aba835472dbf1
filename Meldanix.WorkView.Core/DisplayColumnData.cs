/*
 * Holds parallel per-column arrays for a display with a fixed number of columns: attribute, data
 * address, related-attribute flag, alias and ODBC-external flag. Each array is built on first read
 * with Count elements, so callers can index all of them by the same column position.
 */
namespace Meldanix.WorkView.Core
{
    internal class DisplayColumnData
    {
        private int _colCount;
        private IAttribute[] _attr;
        private string[] _dataAddress;
        private bool[] _isRelatedAttribute;
        private string[] _columnAlias;
        private bool[] _isODBCExternal;

        /// <summary>
        /// The count is set once, here. Arrays that are built lazily later all take this length,
        /// but a setter can replace an array with one of any length.
        /// </summary>
        public DisplayColumnData(int colCount)
        {
            this._colCount = colCount;
        }

        public int Count
        {
            get { return this._colCount; }
        }

        public IAttribute[] Attr
        {
            get
            {
                // Lazy allocation: a null field is replaced by a new array of Count null entries,
                // and that includes a field set to null through the setter. So this getter never
                // returns null, and a count of 0 gives an empty array.
                if (this._attr == null) {
                    this._attr = new IAttribute[this._colCount];
                }
                return this._attr;
            }
            set { this._attr = value; }
        }

        public string[] DataAddress
        {
            get
            {
                if (this._dataAddress == null) {
                    this._dataAddress = new string[this._colCount];
                }
                return this._dataAddress;
            }
            set { this._dataAddress = value; }
        }

        public bool[] IsRelatedAttribute
        {
            get
            {
                // Same lazy pattern as Attr; the new entries start as false.
                if (this._isRelatedAttribute == null) {
                    this._isRelatedAttribute = new bool[this._colCount];
                }
                return this._isRelatedAttribute;
            }
            set { this._isRelatedAttribute = value; }
        }

        public string[] ColumnAlias
        {
            get
            {
                if (this._columnAlias == null) {
                    this._columnAlias = new string[this._colCount];
                }
                return this._columnAlias;
            }
            set { this._columnAlias = value; }
        }

        public bool[] IsODBCExternal
        {
            get
            {
                if (this._isODBCExternal == null) {
                    this._isODBCExternal = new bool[this._colCount];
                }
                return this._isODBCExternal;
            }
            set { this._isODBCExternal = value; }
        }
    }
}
