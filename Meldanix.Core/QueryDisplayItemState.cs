using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Internal state of a QueryDisplayItem.
    /// </summary>
    internal abstract class QueryDisplayItemState : ICloneable
    {
        private QueryDisplayItem _parent;

        /// <summary>
        /// -1 marks an index that is not set; the sort, display, group and filter indexes are
        /// assigned by the query, not by the item itself.
        /// </summary>
        private long _index = -1;//used to show the actual index of the token, meaning how it's referenced in the database.
        private long _sortIndex = -1;//used to show the index of the token in the sort array.//this index is set via the query object, not the token itself
        private long _displayIndex = -1;//used to show the index of the token in the display array.//this index is set via the query object, not the token itself
        private long _groupIndex = -1;//used to show the index of the token in the group array.//this index is set via the query object, not the token itself
        private long _filterIndex = -1;//used to show the index of the token in the filter array.//this index is set via the query object, not the token itself
        private DisplayItemOrder _order;//whether it's asc or desc in the result set.
        private bool _sort;
        private bool _display;
        private bool _group;
        private bool _filter;
        private long _width;
        private DisplayItemFilterType _filterType;

        internal abstract string Heading { get; }

        internal abstract bool UseCustomHeading { get; }

        #region Member Variables
        /// <summary>
        /// Gets or sets the Document Table Token..
        /// <para>The parent, attribute, and data type cannot be null.</para>
        /// </summary>
        /// <returns>The currently assigned Document Table Token.</returns>
        internal abstract IQueryDisplayItem DisplayToken
        {
            get;
            set;
        }
        #endregion //Member Variables

        #region TokenInformation

        internal abstract DisplayItemTokenType TokenType { get; }

        internal abstract KeywordType KeywordType { get; }

        internal abstract DisplayItemAttribute Token { get; }

        internal abstract KeywordDataType DataType { get; }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryDisplayItemState"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        internal QueryDisplayItemState(QueryDisplayItem parent)
        {
            this._parent = parent;
        }
        #endregion


        internal QueryDisplayItem Parent
        {
            get { return this._parent; }
        }


        /// <summary>
        /// Determines if the item will be shown in the display fields or not.
        /// </summary>
        /// <returns>True if it will be shown; otherwise, false.</returns>
        internal bool Display
        {
            get { return this._display; }
            set { _display = value; }
        }


        /// <summary>
        /// Determines if the item will be used to sort the result columns or not.
        /// </summary>
        /// <returns>True if it will be used; otherwise, false.</returns>
        internal bool Sort
        {
            get { return this._sort; }
            set { _sort = value; }
        }

        /// <summary>
        /// Another form of sorting.
        /// </summary>
        internal bool Group
        {
            get { return this._group; }
            set { _group = value; }
        }

        /// <summary>
        /// Whether generate a 'where' clause based on the display item value when used in a query.
        /// </summary>
        internal bool Filter
        {
            get { return this._filter; }
            set { this._filter = value; }
        }

        /// <summary>
        /// The index of the displayed item in the query.
        /// </summary>
        internal long Index
        {
            get { return this._index; }
            set { this._index = value; }
        }

        /// <summary>
        /// Gets or sets the DisplayIndex.
        /// </summary>
        /// <returns>DisplayIndex.</returns>
        internal long DisplayIndex
        {
            get { return this._displayIndex; }
            set { this._displayIndex = value; }
        }

        /// <summary>
        /// Gets or sets the SortIndex.
        /// </summary>
        /// <returns>SortIndex.</returns>
        internal long SortIndex
        {
            get { return this._sortIndex; }
            set { this._sortIndex = value; }
        }

        /// <summary>
        /// Gets or sets the GroupIndex.
        /// </summary>
        /// <returns>GroupIndex.</returns>
        internal long GroupIndex
        {
            get { return this._groupIndex; }
            set { this._groupIndex = value; }
        }

        /// <summary>
        /// Gets or sets the FilterIndex.
        /// </summary>
        /// <returns>FilterIndex.</returns>
        internal long FilterIndex
        {
            get { return this._filterIndex; }
            set { this._filterIndex = value; }
        }

        /// <summary>
        /// The order this item will be sorted by.
        /// </summary>
        internal DisplayItemOrder SortOrder
        {
            get { return this._order; }
            set { this._order = value; }
        }

        /// <summary>
        /// The Type filter this item will be filtered by.
        /// </summary>
        internal DisplayItemFilterType FilterType
        {
            get { return this._filterType; }
            set { this._filterType = value; }
        }

        /// <summary>
        /// The width of the display keyword in pixels.
        /// </summary>
        internal virtual long Width
        {
            get { return this._width; }
            set { this._width = value; }
        }

        /// <summary>
        /// Determines the places of precision for a value. Currently only used for the currency format, which will be -1 
        /// unless forced to use a specific currency type.
        /// </summary>
        internal virtual long Precision { get { return 0; } }

        /// <summary>
        /// Clone this GenericDisplayItem.
        /// </summary>
        /// <returns>An exact replica of this GenericDisplayItem.</returns>
        public object Clone()
        {
            // Shallow copy: the clone keeps the same parent and display token objects.
            return MemberwiseClone();
        }

        /// <summary>
        /// Adds this item's sort to the query elements; sortTables collects the tables already used
        /// for sorting so they can be shared.
        /// </summary>
        internal abstract void CreateSortElement(
            Session session,
            QueryClauseDescription desc,
            HashSet<string> sortTables,
            QueryStateBase state,
            QueryElementSet queryElements,
            KeyQueryType queryType);

        public abstract override string ToString();
    }
}
