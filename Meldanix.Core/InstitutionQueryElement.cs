/*
 * Filters items by institution number, taken from keywords whose type ID must be 54.
 * AddInstitutionKeyword checks and adjusts each keyword and skips any it already holds.
 * GetWhereClause writes one itd.institution comparison per keyword, each bound as an integer
 * parameter. With several keywords the comparisons share one pair of parentheses. Equals compares
 * the keyword collections by value, operator and relation, in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Meldanix.Keywords;
using Meldanix.Data;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is returned by the QueryGenerator.CreateInstitutionQuery
    /// method and is not meant to be implemented or directly called by the API user. 
	/// Truncated for SDK documentation purposes.
    /// </summary>
    internal class InstitutionQueryElement : CustomQueryElementBase, IEquatable<InstitutionQueryElement>
    {
        public void AddInstitutionKeyword(QueryKeyword institutionKeyword)
        {
            // Guard rejects a keyword whose type ID is not 54 before anything is changed or
            // stored.
            Guard.VerifyArgumentNotFalse(institutionKeyword.KeywordType.ID == 54, "Keyword Type must be Institution #");

            // Relation and Operator are overwritten only when they differ from their default
            // values; default values are kept as they are.
            if (institutionKeyword.Relation != default(KeywordRelation))
                institutionKeyword.Relation = KeywordRelation.And;

            if (institutionKeyword.Operator != default(KeywordOperator))
                institutionKeyword.Operator = KeywordOperator.Equal;

            //Add it if it doesn't already exist
            bool add = true;
            // Duplicates are found with QueryKeyword.Equals, so the list never holds two keywords
            // that compare equal.
            foreach (QueryKeyword inKW in _institutionKeywords)
            {
                if (inKW.Equals(institutionKeyword))
                {
                    add = false;
                    break;
                }
            }
            if (add)
                _institutionKeywords.Add(institutionKeyword);
        }

        internal List<QueryKeyword> InstitutionKeywords { get { return _institutionKeywords; } }

        #region public members

        public Int64 Count { get { return this._institutionKeywords.Count; } }
        #endregion

        #region System.ICloneable Members

        public override object Clone()
        {
            // The list is copied, but the QueryKeyword objects in it are shared with the source
            // element.
            InstitutionQueryElement arSet = MemberwiseClone() as InstitutionQueryElement;
            arSet._institutionKeywords = new List<QueryKeyword>();
            arSet._institutionKeywords.AddRange(this._institutionKeywords);
            return arSet;
        }

        #endregion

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
            //no from clause here
            return false;
        }

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
            bool added = true;
            
            if (this._institutionKeywords.Count > 1)
            {
                bool first = true;
                QueryKeyword currentKeyword = null;
                // The joining word before each keyword after the first is chosen from the previous
                // keyword's relation, not the current one. The first keyword opens the parenthesis
                // instead.
                foreach (QueryKeyword keyword in _institutionKeywords)
                {
                    if (first)
                        queryState.Builder.Append("(");
                    else if (currentKeyword.Relation == KeywordRelation.And)
                        queryState.Builder.Append(" OR ");
                    else
                        queryState.Builder.Append(" AND ");

                    queryState.Builder.Append("itd.institution ");
                    queryState.Builder.Append(keyword.OperatorString);
                    queryState.Builder.Append(" ?");
                    // The keyword value is read as a long and bound right after its placeholder,
                    // keeping parameters in text order.
                    queryState.AddParameter(DataType.Integer, keyword.Keyword.GetValue<long>());

                    first = false;
                    currentKeyword = keyword;
                }
                queryState.Builder.Append(")");
            }
            else if (this._institutionKeywords.Count == 1)
            {
                // Example: one keyword with value 12 and OperatorString "=" writes
                // "(itd.institution = ?)" with parameter 12.
                queryState.Builder.Append("(itd.institution ");
                queryState.Builder.Append(this._institutionKeywords[0].OperatorString);
                queryState.Builder.Append(" ?)");
                queryState.AddParameter(DataType.Integer, _institutionKeywords[0].Keyword.GetValue<long>());
            }
            else
            {
                // With no keywords nothing is written and false is returned.
                added = false;
            }
            return added;
        }

		#endregion

		#region Object hashing and equality

        public override bool Equals(object obj)
		{
            return Equals<InstitutionQueryElement>(obj, this);
		}

        public override int GetHashCode()
		{
			int hash = 0;
			int shift = 1;
            foreach (QueryKeyword keyword in _institutionKeywords)
			{
                // Only each keyword's type ID feeds the hash, combined with a multiplier that
                // grows by 29.
                hash ^= keyword.Keyword.KeywordType.ID.GetHashCode() * shift;
                shift *= 29;
			}
			return hash;
		}

		/// <summary>
		/// Compares value, operator and relation; checks that both elements hold the same number of
		/// entries and that entries here appear in the other element.
		/// </summary>
		public bool Equals(InstitutionQueryElement other)
		{
            // Counts must match first. The nested search then checks that each keyword here has a
            // match in the other list by value, operator and relation.
            if (this._institutionKeywords.Count != other._institutionKeywords.Count)
                return false;
            foreach (QueryKeyword keyword in this._institutionKeywords)
			{
                bool found = false;
                foreach (QueryKeyword otherKeyword in other._institutionKeywords)
				{
                    if (keyword.Keyword.Value == otherKeyword.Keyword.Value && keyword.Operator == otherKeyword.Operator && keyword.Relation == otherKeyword.Relation)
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

        private List<QueryKeyword> _institutionKeywords = new List<QueryKeyword>();
		#endregion Data members
    }
}
