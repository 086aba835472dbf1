using System;
using System.Collections.Generic;
using System.Text;
using Meldanix;
using Meldanix.Types;
using Meldanix.Data;
using System.ComponentModel;

namespace Meldanix.Core
{
    /// <summary>
    /// An element to restrict an existing query to a range of folder IDs
    /// The range is inclusive of both starting and ending IDs
    /// </summary>
    [Browsable(false)] // so user cannot choose to add this element to a query
    [Serializable]
    internal class FolderIDRangeElement : CustomQueryElementBase, IEquatable<FolderIDRangeElement>
    {
        #region Private
        /// <summary>
        /// Each range is inclusive of both ends; with no ranges the where clause is "()".
        /// </summary>
        private List<IDRange> _list = new List<IDRange>();
        #endregion

        #region Constructor
        internal FolderIDRangeElement()
        {
        }
        #endregion

        #region Cloning

        public override object Clone()
        {
            FolderIDRangeElement clone = this.MemberwiseClone() as FolderIDRangeElement;
            clone._list = new List<IDRange>();
            clone._list.AddRange(this._list);
            return clone;
        }
        #endregion

        #region Access

        internal void AddRange(long start, long end)
        {
            IDRange range;
            range.startID = start;
            range.endID = end;
            this._list.Add(range);
        }
        #endregion

        #region CustomQueryElementBase implementation
        /// <summary>
        /// Returns the table name the element is associated with (the primary, folder table).
        /// </summary>
        public override string TableName
        {
            get { return PrimaryElement.TableName; }
        }

        /// <summary>
        /// No items from this element are inserted into the query state from clause.
        /// </summary>
        /// <param name="queryState"></param>
        /// <param name="desc"></param>
        /// <returns>false</returns>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false; // no from clause necessary
        }

        /// <summary>
        /// Adds filter restricting the folder number column to the stored ranges
        /// </summary>
        /// <param name="queryState"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            long idx = 0;
            
            StringBuilder sb = queryState.Builder;
            sb.Append("(");
            foreach (IDRange range in _list)
            {
                if (idx > 0)
                {
                    sb.Append(" or ");
                }
                // A range whose two ends are equal becomes one equality test with a single
                // parameter.
                if (range.startID != range.endID)
                {
                    // Ranges are joined with "or"; ranges 1 to 5 and 9 to 9 give "((ft.foldernum
                    // >= ? and ft.foldernum <= ?) or (ft.foldernum = ?))" with parameters 1, 5, 9.
                    sb.Append("(ft.foldernum >= ? and ft.foldernum <= ?)");
                    queryState.AddParameter(DataType.Integer, range.startID);
                    queryState.AddParameter(DataType.Integer, range.endID);
                }
                else
                {
                    sb.Append("(ft.foldernum = ?)");
                    queryState.AddParameter(DataType.Integer, range.startID);
                }
                idx++;
            }
            sb.Append(")");

            return true;
        }
        #endregion

        #region overrides
        /// <summary>
        /// Each value gets its own multiplier, 1, 29, 841 and so on, so the hash depends on the
        /// order of the ranges; int overflow just wraps.
        /// </summary>
        public override int GetHashCode()
        {
			int hash = 0;
			int multiplier = 1;
			foreach (var range in this._list)
			{
				hash ^= range.startID.GetHashCode() * multiplier;
				multiplier *= 29;
				hash ^= range.endID.GetHashCode() * multiplier;
				multiplier *= 29;
			}
			return hash;
        }

        public override bool Equals(object obj)
        {
            return CustomQueryElementBase.Equals<FolderIDRangeElement>(obj, this);
        }

        /// <summary>
        /// Equal when both elements hold the same ranges in the same order.
        /// </summary>
        public bool Equals(FolderIDRangeElement other)
        {
            if (this._list.Count != other._list.Count)
            {
                return false;
            }
            for (int i = 0; i < this._list.Count; i++)
            {
                var thisDT = this._list[i];
				var otherDT = other._list[i];
				if (thisDT.startID != otherDT.startID || thisDT.endID != otherDT.endID)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
