using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Allows a user to change the grouping or column width of a display item.
    /// Display items that are not a part of the CustomQueryTokenList will be ignored.
    /// </summary>
    public class CustomQueryUserColumn : DataObjectContainer<cqusercolumns>
	{
		/// <summary>
		/// Parameterless construction lets the list and loaders build rows before filling them.
		/// </summary>
		public CustomQueryUserColumn()
			: base()
		{ }
		
		/// <summary>
		/// Grouping is not supported.
		/// </summary>
		public const long GROUPING_NOT_SUPPORTED = -1;

		/// <summary>
		/// All five values go into the data object, so the row can be written without further
		/// setup.
		/// </summary>
		internal CustomQueryUserColumn(long seqNum, long groupSeqNum, long userID, long columnWidth, long id)
			: base()
		{
			Seqnum = seqNum;
			GroupSeqNum = groupSeqNum;
			UserID = userID;
			ColumnWidth = columnWidth;
			ID = id;
		}

        internal long Seqnum
        {
            get { return base.dataObject.seqnum; }
            // Seqnum, UserID and ID can only be set here, so after construction only the grouping
            // and width can change.
            private set { base.dataObject.seqnum = value; }
        }

        internal long GroupSeqNum
        {
            get { return base.dataObject.groupseqnum; }
            set { base.dataObject.groupseqnum = value; }
        }

        internal long UserID
        {
            get { return base.dataObject.usernum; }
            private set { base.dataObject.usernum = value; }
        }

        internal long ColumnWidth
        {
            get { return base.dataObject.columnwidth; }
            set { base.dataObject.columnwidth = value; }
        }

        internal long ID
        {
            get { return base.dataObject.cqnum; }
            private set { base.dataObject.cqnum = value; }
        }
    }

    /// <summary>
    /// List of CustomQueryUserColumns
    /// </summary>
    public class CustomQueryUserColumnList : DataObjectList<CustomQueryUserColumn>
    {
        public CustomQueryUserColumnList()
			:base() { }
    }

    /// <summary>
    /// Dictionary to store UserColumnLists in a dictionary. The Key is the Query Number.
    /// </summary>
    internal class CQUserColumnListContainer : Dictionary<long, CustomQueryUserColumnList>
    { }

    /// <summary>
    /// Data structure containing the user defined custom query columns
    /// that a particular session has defined. This only contains the
    /// modifications to the cqtokens display column information, and
    /// must not be used alone. When used in conjunction with the
    /// CustomQueryTokenList data structure for the associated query,
    /// it modifies the representation without having to edit the
    /// cqtokens information. Values in this data structure will either
    /// take the place of equivalent cqtokens info or will enhance or
    /// overwrite the cqtokens information.
    /// </summary>
    internal class CustomQueryUserColumns
    {
        private long _userID;
        private long _sessionID;
        private CustomQueryUserColumnList _columnList;

        /// <summary>
        /// Each instance starts with an empty column list, never null; the user and session stay
        /// fixed for its lifetime.
        /// </summary>
        public CustomQueryUserColumns(long userID, long sessionID)
        {
            _userID = userID;
            _sessionID = sessionID;
            _columnList = new CustomQueryUserColumnList();
        }

        internal long UserID
        {
            get { return _userID; }
        }

        internal long SessionID
        {
            get { return _sessionID; }
        }

        internal CustomQueryUserColumnList Columns
        {
            get { return _columnList; }
            set { _columnList = value; }
        }
    }
}
