/*
 * Builds a WHERE fragment that limits rows to a set of batch numbers on the itd alias. Callers add
 * IDs with AddBatch, then GetWhereClause writes either an equality or an IN list, with one
 * positional parameter per ID. It adds no FROM clause. Equality and hashing treat the IDs as an
 * unordered collection in which counts matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is returned by the QueryGenerator.CreateBatchIDQuery
    /// method and is not meant to be implemented or directly called by the API user. 
	/// Truncated for SDK documentation purposes.
    /// </summary>
	internal class BatchIDQueryElement : CustomQueryElementBase, IEquatable<BatchIDQueryElement>
	{
		/// <summary>
		/// Duplicates are not filtered, so adding the same ID twice gives two placeholders and two
		/// parameters.
		/// </summary>
		public void AddBatch(long id)
		{
            _batchIDs.Add(id);
		}

		#region System.ICloneable Members

		public override object Clone()
		{
			// MemberwiseClone would share the list, so the clone gets its own copy and AddBatch on
			// the clone leaves this element unchanged.
			BatchIDQueryElement other = MemberwiseClone() as BatchIDQueryElement;
			other._batchIDs = new List<long>();
			other._batchIDs.AddRange(this._batchIDs);
			return other;
		}

		#endregion

		#region QueryElement member implementation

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
            bool added = true;
            // Example: IDs 7 and 9 produce "itd.batchnum in (?, ?)" with parameters 7 then 9, and
            // a single ID produces "itd.batchnum = ?". An empty list writes nothing and returns
            // false, so the caller can leave the clause out.
            if (this._batchIDs.Count > 1)
            {
                queryState.Builder.Append("itd.batchnum in (");

                bool first = true;
                foreach (Int64 batchID in _batchIDs)
                {
                    if (first)
                    {
                        first = false;
                        queryState.Builder.Append('?');
                    }
                    else
                        queryState.Builder.Append(", ?");
                    // Each parameter is added right after its placeholder, so parameter order
                    // matches placeholder order in the SQL text.
                    queryState.AddParameter(DataType.Integer, batchID);
                }
                queryState.Builder.Append(")");
            }
            else if (this._batchIDs.Count == 1)
            {
                queryState.Builder.Append("itd.batchnum = ?");
                queryState.AddParameter(DataType.Integer, _batchIDs[0]);
            }
            else
            {
                added = false;
            }
			return added;
		}

		#endregion

		#region Object hashing and equality

		public override bool Equals(object obj)
		{
			return Equals<BatchIDQueryElement>(obj, this); 
		}

		public override int GetHashCode()
		{
			int hash = 0;
			int shift = 1;
			foreach (Int64 batchID in _batchIDs)
			{
				// shift stays 1, so the result is a plain XOR of the ID hashes and does not depend
				// on order, in line with the order-insensitive Equals.
				hash ^= batchID.GetHashCode() * shift;
			}
			return hash;
		}

		/// <summary>
		/// Checks that both elements hold the same IDs, with the same counts, in any order.
		/// </summary>
		public bool Equals(BatchIDQueryElement other)
		{
			if (!this._batchIDs.OrderBy(id => id).SequenceEqual(other._batchIDs.OrderBy(id => id)))
				return false;
			foreach (Int64 batchID in this._batchIDs)
			{
				bool found = false;
				foreach (Int64 otherID in other._batchIDs)
				{
					if (batchID == otherID)
					{
						found = true;
						break;
					}
				}
				if (!found)
					return false;
			}
			return true;
		}
		#endregion

		#region Data members

		/// <summary>
		/// Insertion order only affects the order of the SQL output, not equality.
		/// </summary>
		List<Int64> _batchIDs = new List<Int64>(4);
		#endregion Data members
    }
}
