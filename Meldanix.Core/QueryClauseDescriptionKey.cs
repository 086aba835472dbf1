using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
namespace Meldanix.Core
{
    /// <summary>
    /// This class works as a marker to identify query clauses the have same
    /// type containers and keyword record types or lists. That way we can
    /// redefine the query clauses and place the type containers with identical
    /// keyword record types or lists into a new query clause, that allows us
    /// to optimize the count queries that retrieve object set sizes.
    /// </summary>
    internal class QueryClauseDescriptionKey : IEquatable<QueryClauseDescriptionKey>
    {
        internal QueryClauseDescriptionKey()
        {
        }
        
        internal QueryClauseDescriptionKey(IKeywordTypeContainerGroup id)
        {
            // A key gets its group code only through this constructor; keys made with the empty
            // constructor keep group code 0.
            this.AddKeywordTypeGroupToKey(id);
        }
        
        internal void AddKeywordToKey(KeywordType keywordType, KeywordRecordType keywordRecordType)
        {
            /// Doing my best to avoid hashcode collisions as our result sets can grow pretty large.
            _keywordHashCode ^= (keywordType.GetHashCode() ^ (keywordRecordType.ID.GetHashCode() * 29)) * _keywordPrimePower;
            _keywordParts.Add(keywordType);
            _keywordParts.Add(keywordRecordType.ID);
            _keywordPrimePower *= 29;
        }

        private void AddKeywordTypeGroupToKey(IKeywordTypeContainerGroup id)
        {
            // Assigned rather than combined, since a key holds at most one group.
            _keywordTypeContainerGroupCode = id.ID.GetHashCode();
            _keywordTypeContainerGroupId = id.ID;
        }

        internal void AddKeywordRecordTypeToKey(KeywordRecordType keywordRecordType)
        {
            _keywordRecordHashCode ^= keywordRecordType.ID.GetHashCode() * _keywordRecordPrimePower;
            _keywordRecordParts.Add(keywordRecordType.ID);
            _keywordRecordPrimePower *= 29;
        }

        public override int GetHashCode()
        {
            /// Again I am trying to reduce the number of hashcode collisions.
            return _keywordHashCode ^ (_keywordRecordHashCode * 29) ^ (_keywordTypeContainerGroupCode * 29 * 29);
        }

        public bool Equals(QueryClauseDescriptionKey other)
        {
            // Throws NullReferenceException if other is null.
            return this.GetHashCode() == other.GetHashCode()
                && object.Equals(_keywordTypeContainerGroupId, other._keywordTypeContainerGroupId)
                && _keywordParts.SequenceEqual(other._keywordParts)
                && _keywordRecordParts.SequenceEqual(other._keywordRecordParts);
        }
        private object _keywordTypeContainerGroupId;
        private readonly List<object> _keywordParts = new List<object>();
        private readonly List<object> _keywordRecordParts = new List<object>();
        private int _keywordTypeContainerGroupCode;
        private int _keywordHashCode;
        private int _keywordRecordHashCode;
        private int _keywordPrimePower = 1;
        private int _keywordRecordPrimePower = 1;
    }
}
