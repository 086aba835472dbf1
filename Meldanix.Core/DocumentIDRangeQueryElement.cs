/*
 * Holds inclusive document number ranges and turns them into an OR-joined WHERE fragment on
 * itd.itemnum with positional parameters. AddRange appends ranges, and GetWhereClause writes them
 * in that order. Equality and hashing are both order sensitive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;

namespace Meldanix.Core
{
	/// <summary>
    /// This class is returned by the QueryGenerator.CreateDocumentIDRangeQuery
    /// method and is not meant to be implemented or directly called by the API user. 
	/// Truncated for SDK documentation purposes.
    /// </summary>
	internal class DocumentIDRangeQueryElement : CustomQueryElementBase, IEquatable<DocumentIDRangeQueryElement>
	{
		/// <summary>
		/// start and end are stored as given, with no check that start is not greater than end; a
		/// reversed pair gives bounds no single number meets.
		/// </summary>
		internal void AddRange(long start, long end)
		{
			IDRange r;
            r.startID = start;
            r.endID = end;
            _idRanges.Add(r);
        }

        internal List<IDRange> IDRanges { get { return _idRanges; } }

		#region QueryElement implementation

		public override string TableName
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			return false;
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
            // With no ranges nothing is written and false is returned, so empty parentheses never
            // reach the SQL.
            if (_idRanges.Count == 0)
                return false;

			queryState.Builder.Append("(");
			for (int i = 0; i < _idRanges.Count; i++)
			{
				if (i > 0)
					queryState.Builder.Append(" or ");
				IDRange idRange = _idRanges[i];

				// Example: ranges (5,5) and (10,20) give "((itd.itemnum = ?) or (itd.itemnum >= ?
				// and itd.itemnum <= ?))" with parameters 5, 10, 20 in that order.
				if (idRange.startID == idRange.endID)
				{
					queryState.Builder.Append("(itd.itemnum = ?)");
					queryState.AddParameter(DataType.Integer, idRange.startID);
				}
				else
				{
                    queryState.Builder.Append("(itd.itemnum >= ? and itd.itemnum <= ?)");
					queryState.AddParameter(DataType.Integer, idRange.startID);
					queryState.AddParameter(DataType.Integer, idRange.endID);
				}
			}
            queryState.Builder.Append(")");
			return true;
		}

		#endregion

		#region System.ICloneable Members

		public override object Clone()
		{
			// A fresh instance gets a copy of the list. Its entries are copied values, so later
			// AddRange calls on either element stay separate.
			DocumentIDRangeQueryElement other = new DocumentIDRangeQueryElement();
            other._idRanges.AddRange(this._idRanges);
			return other;
		}

		#endregion
		#region Object hashing and equality

		public override int GetHashCode()
		{
			int hash = 0;
			int shift = 1;
			foreach (IDRange range in _idRanges)
			{
				hash ^= range.startID.GetHashCode() * shift;
				// The multiplier grows by 29 for each start and end, so reordering ranges changes
				// the hash.
				shift *= 29;
				hash ^= range.endID.GetHashCode() * shift;
				shift *= 29;
			}
			return hash;
		}

		public override bool Equals(object obj)
		{
			return Equals<DocumentIDRangeQueryElement>(obj, this);
		}

		/// <summary>
		/// Checks that both elements hold the same ranges in the same order, matching the
		/// order-dependent hash code.
		/// </summary>
		public bool Equals(DocumentIDRangeQueryElement other)
		{
            if (this._idRanges.Count != other._idRanges.Count)
                return false;
            for (int i = 0; i < this._idRanges.Count; i++)
            {
                IDRange range = this._idRanges[i];
                IDRange otherRange = other._idRanges[i];
                if (range.startID != otherRange.startID || range.endID != otherRange.endID)
                    return false;
            }
            return true;
		}
		#endregion
        #region Data members

        List<IDRange> _idRanges = new List<IDRange>();

		#endregion Data members
	}
}
