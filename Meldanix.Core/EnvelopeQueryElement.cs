/*
 * Adds an envelope filter to a query by writing FROM and WHERE fragments. The FROM part names the
 * envelope-item table under alias exi, but only while the element is flagged primary and the
 * envelope ID is positive. The WHERE part is written for any positive ID, whatever the flag. The
 * typed Equals and the hash code both depend on the envelope ID alone, and Clone makes a shallow
 * member copy.
 */
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Filters documents to those filed in one envelope by joining dranerel.envelopexitem, under alias
    /// exi, to the primary element's items.
    /// </summary>
    internal class EnvelopeQueryElement : CustomQueryElementBase, IEquatable<EnvelopeQueryElement>
    {        
        private long _envelopeID;
        /// <summary>
        /// Defaults to true, so a new element writes its own FROM entry; when false, only the WHERE
        /// condition is emitted, and it still refers to the exi alias.
        /// </summary>
        private bool _primary = true;

        internal EnvelopeQueryElement(Int64 envelopeID)
        {            
            _envelopeID = envelopeID;
        }

        internal Boolean Primary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        internal Int64 EnvelopeID
        {
            private get { return _envelopeID; }
            set { _envelopeID = value; }
        }
   
        public override Object Clone()
        {
            return MemberwiseClone() as EnvelopeQueryElement;
        }

        public override string TableName
        {
            get { return "dranerel.envelopexitem"; }
        }

        public override Boolean GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // Adds nothing and returns false when the element is not primary or the ID is zero or
            // negative; for example, ID 0 contributes no table.
            if (_primary && _envelopeID > 0)
            {
                queryState.Builder.Append("dranerel.envelopexitem exi");
                return true;
            }
            return false;
        }

        public override Boolean GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // For ID 42 and a primary alias d this emits "(exi.envelopenum = 42 AND exi.docnum =
            // d.itemnum)". PrimaryElement must be set first, which QueryElementSet.Add does when
            // none is assigned.
            if (_envelopeID > 0)
            {
                queryState.Builder.AppendFormat("(exi.envelopenum = {0} AND", _envelopeID);
                queryState.Builder.AppendFormat(" exi.docnum = {0}.itemnum)", PrimaryElement.Alias);
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The result is just the envelope ID's hash, matching the typed Equals, which compares
            // only that ID.
            int x = 0;
            int i = 1;            
            x = x ^ (EnvelopeID.GetHashCode() * i);            
            return x;
        }
      
        public override Boolean Equals(Object obj)
        {
            return Equals<EnvelopeQueryElement>(obj, this);
        }

        public Boolean Equals(EnvelopeQueryElement other)
        {
            if (other.EnvelopeID == EnvelopeID)
            {
                return true;
            }
            return false;
        }        
    }
}
