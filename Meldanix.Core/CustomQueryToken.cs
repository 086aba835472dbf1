/*
 * Wraps one stored cqquerytokens row as a query token. It exposes the row's raw fields and turns
 * the tokenflags bit mask into display settings through FlagUtility.IsFlagSet: sort direction,
 * keyword column, custom heading and filter kind. Type casts the stored tokentype number to
 * TokenType. GroupIndex and FilterIndex are held on the object rather than in the row, and both
 * start at -1. The copy constructor carries them across together with a clone of the row.
 */
using System;

using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// Various custom query token settings pulled out of the flag bits.
    /// These reflect the potential settings when running a blob-based
    /// query in this mode, and must be queried through their associate
    /// properties. They are not unique or in the same order as the
    /// normal flag set.
    /// </summary>
    public class CustomQueryToken : DataObjectContainer<cqquerytokens>, IQueryDisplayItem
    {
        /// <summary>
        /// Stores the query token flags
        /// </summary>
        public enum TokenFlags : long
        {
            /// <summary>
            /// Each entry from here through UseCustomHeading is a single bit, so several of them
            /// can be combined in one Flags value.
            /// </summary>
            ForceUseOfKeyGroup = 0x01,
            AscendingSort = 0x02,
            KeywordColumn = 0x04,
            DisplayAdded = 0x08,
            OuterJoin = 0x10,
            DateTimeDisplay = 0x20,
            SelectOnly = 0x40,
            AggregateSum = 0x1000,
            AggregateCount = 0x2000,
            AggregateMin = 0x4000,
            AggregateMax = 0x8000,
            Instance = 0x10000,
            Text = 0x20000,
            Pinch = 0x40000,
            UseCustomHeading = 0x100000,
            /// <summary>
            /// ColumnTitle through StringFilter are 0x100000 plus 1 through 6 (for example 1048577
            /// = 0x100001). They are not single bits, and they share bits with UseCustomHeading and
            /// with low flags such as ForceUseOfKeyGroup.
            /// </summary>
            ColumnTitle = 1048577,
            DateFilter = 1048578,
            Descending = 1048579,
            NumericFilter = 1048580,
            ReservedKeyword = 1048581,
            StringFilter = 1048582,
        }

        /// <summary>
        /// Stored as a number in the tokentype column and read back by a plain cast, so a stored
        /// number with no entry here still yields a TokenType value, just an unnamed one.
        /// </summary>
        public enum TokenType : long
        {
            Unknown = 0,
            FindTable = 1,
            SearchColumn = 2,
            SearchJoinTable = 3,
            ExternalJoinTable = 4,
            ExternalJoinColumn = 5,
            Keyword = 6,
            SecurityKeyword = 7,
            Sort = 8,
            DisplayColumn = 9,
            Hint = 10,
            SubClause = 11,
            KeywordSubClause = 12,
            GroupColumn = 13,
            Filter = 14,
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomQueryToken()
            : base()
        {

        }

        #region Internal Properties

        internal string Field1
        {
            get { return base.dataObject.idchar1; }
            set { base.dataObject.idchar1 = value; }
        }

        internal string Field2
        {
            get { return base.dataObject.idchar2; }
            set { base.dataObject.idchar2 = value; }
        }

        internal string Field3
        {
            get { return base.dataObject.idchar3; }
            set { base.dataObject.idchar3 = value; }
        }

        internal string Field4
        {
            get { return base.dataObject.idchar4; }
            set { base.dataObject.idchar4 = value; }
        }

        /// <summary>
        /// Raw mask of TokenFlags bits; SortOrder, IsKeyword, UseCustomHeading and FilterType all
        /// read their answers from this value.
        /// </summary>
        internal long Flags
        {
            get { return base.dataObject.tokenflags; }
            set { base.dataObject.tokenflags = value; }
        }

        /// <summary>
        /// Returns the type of token this is.
        /// </summary>
        internal TokenType Type
        {
            get { return (TokenType)base.dataObject.tokentype; }
            // Convert.ToInt64 on the enum gives its underlying long, which is what the tokentype
            // column holds.
            set { base.dataObject.tokentype = Convert.ToInt64(value); }
        }

        internal string Value
        {
            get { return base.dataObject.keyvaluechar; }
            set { base.dataObject.keyvaluechar = value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the width of the column displayed in pixels.
        /// </summary>
        public long ColumnWidth
        {
            get { return base.dataObject.columnwidth; }
            internal set { base.dataObject.columnwidth = value; }
        }

        /// <summary>
        /// Maps to cqnum; CustomQueryUtility uses this as the object ID when looking up a localized
        /// value for the token.
        /// </summary>
        internal long ID
        {
            get { return base.dataObject.cqnum; }
            set { base.dataObject.cqnum = value; }
        }

        public long GroupIndex
        {
            get
            {
                return _groupIndex;
            }
            internal set
            {
                _groupIndex = value;
            }
        }
        /// <summary>
        /// -1 is the starting value; it is not stored in the row, so only the copy constructor
        /// carries it to another token.
        /// </summary>
        private long _groupIndex = -1;

        public long FilterIndex
        {
            get
            {
                return _filterIndex;
            }
            internal set
            {
                _filterIndex = value;
            }
        }
        /// <summary>
        /// Same rule as GroupIndex: starts at -1 and lives only on this object.
        /// </summary>
        private long _filterIndex = -1;
        #endregion

        #region Public methods

        #endregion
        #region Private methods

        #endregion


        /// <summary>
        /// Returns the sort order for this column.
        /// </summary>
        public DisplayItemOrder SortOrder
        {
            get
            {
                // Any token without the ascending bit reports Descending, including a token whose
                // Flags is 0.
                if (FlagUtility.IsFlagSet(Flags, TokenFlags.AscendingSort))
                    return DisplayItemOrder.Ascending;
                else return DisplayItemOrder.Descending;
            }
        }


        internal bool IsKeyword()
        {
            return FlagUtility.IsFlagSet(Flags, TokenFlags.KeywordColumn);
        }


        public bool UseCustomHeading
        {
            get
            {
                return FlagUtility.IsFlagSet(Flags, TokenFlags.UseCustomHeading);
            }
        }

        #region IQueryDisplayItem Members

        /// <summary>
        /// Sort and Display have no backing column; they start false and are set only from inside
        /// the assembly.
        /// </summary>
        public bool Sort
        {
            get;
            internal set;
        }

        public bool Display
        {
            get;
            internal set;
        }

        public DisplayItemFilterType FilterType
        {
            get
            {
                DisplayItemFilterType filterType =
                    DisplayItemFilterType.Standard;

                // The bits are checked in the order Instance, Text, Pinch, so the first one set
                // wins; for example Flags 0x30000 (Instance and Text) gives Instances, and 0x60000
                // gives FullText.
                if (FlagUtility.IsFlagSet(Flags, TokenFlags.Instance))
                {
                    filterType = DisplayItemFilterType.Instances;
                }
                else if (FlagUtility.IsFlagSet(Flags, TokenFlags.Text))
                {
                    filterType = DisplayItemFilterType.FullText;
                }
                else if (FlagUtility.IsFlagSet(Flags, TokenFlags.Pinch))
                {
                    filterType = DisplayItemFilterType.Pinch;
                }
                else
                    filterType = DisplayItemFilterType.Standard;

                return filterType;
            }
        }

        #endregion
        #region Internal Methods

        #endregion
        #region Protected Methods

        #endregion
        #region Private Methods

        #endregion

        #region Constructors

        #region Public

        #endregion

        #region Internal

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="original"></param>
        internal CustomQueryToken(CustomQueryToken original)
            : base()
        {
            // Takes a clone of the original's row instead of sharing the same row object, then
            // copies the two index values, which are kept outside the row.
            dataObject = (cqquerytokens)original.dataObject.Clone();
            GroupIndex = original.GroupIndex;
            FilterIndex = original.FilterIndex;
        }

        #endregion

        #region Protected

        #endregion

        #region Private

        #endregion

        #endregion
    }
}
