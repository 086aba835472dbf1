using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Public.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents a list of FieldClause.
    /// </summary>
    public class FieldClauseList : List<FieldClause>
    {
        /// <summary>
        /// Makes a list of FieldClause out of elements.
        /// </summary>
        /// <param name="clauses">List Element containing inner Element of FieldClause definitions.</param>
        /// <returns>List of FieldClause.</returns>
        public static FieldClauseList FromElementList(ElementList clauses)
        {
            FieldClauseList fcl = new FieldClauseList();

            foreach (Element e in clauses)
                fcl.Add(FieldClause.FromElement(e));

            return fcl;
        }

        /// <summary>
        /// Finds a FieldClause by its fieldclausenum.
        /// </summary>
        /// <param name="FieldClauseNum">ID of FieldClause to find.</param>
        /// <returns>FieldClause that has ID of FieldClauseNum.</returns>
        public FieldClause FindByFieldClauseNum(long FieldClauseNum)
        {
            // This returns the first match, so if several clauses share an ID the later ones are
            // never found.
            FieldClause rtnClause = null;

            foreach (FieldClause clause in this)
            {
                if (clause.FieldClauseID == FieldClauseNum)
                {
                    rtnClause = clause;
                    break;
                }
            }

            return rtnClause;
        }

        /// <summary>
        /// Finds a FieldClause by its ValueFieldId.
        /// </summary>
        /// <param name="ValueFieldNum">Valueid of the fieldclause to find.</param>
        /// <returns>FieldClause with the valfieldnum passed in.</returns>
        public FieldClause FindByValueField(long ValueFieldNum)
        {
            FieldClause rtnClause = null;

            foreach (FieldClause clause in this)
            {
                if (clause.Valfieldnum == ValueFieldNum)
                {
                    rtnClause = clause;
                    break;
                }
            }

            return rtnClause;
        }

        /// <summary>
        /// Finds a FieldClause by its ValueTemplateId.
        /// </summary>
        /// <param name="ValueTemplateNum">ValueTemplateNum to find.</param>
        /// <returns>FieldClause with the valtemplatenum passed in.</returns>
        public FieldClause FindByValueTemplate(long ValueTemplateNum)
        {
            FieldClause rtnClause = null;

            foreach (FieldClause clause in this)
            {
                if (clause.Valtemplatenum == ValueTemplateNum)
                {
                    rtnClause = clause;
                    break;
                }
            }

            return rtnClause;
        }

        /// <summary>
        /// Finds a FieldClause by its FieldId (dctemplatefldid).
        /// </summary>
        /// <param name="templateFieldId">templatefldid of field clause to find.</param>
        /// <returns>FieldClause that has dctemplatefldid equal to the passed in param.</returns>
        public FieldClause FindByTemplateField(long templateFieldId)
        {
            FieldClause rtnClause = null;

            foreach (FieldClause clause in this)
            {
                if (clause.Dctemplatefldnum == templateFieldId)
                {
                    rtnClause = clause;
                    break;
                }
            }

            return rtnClause;
        }

        /// <summary>
        /// Finds a FieldClause based on several member data.
        /// </summary>
        /// <param name="templateFieldId">Id of the placeholder this field clause belongs to.</param>
        /// <param name="conditionText">Condition text of the fieldclause.</param>
        /// <param name="type">Condition type of the fieldclause.</param>
        /// <returns>FieldClause specified by the parameters, null if not found.</returns>
        public FieldClause Find(long templateFieldId, string conditionText, ConditionType type)
        {
            FieldClause rtnClause = null;

            foreach (FieldClause clause in this)
            {
                // ConditionText is compared without regard to case. The field ID and the condition
                // type must match exactly.
                if (clause.Dctemplatefldnum == templateFieldId &&
                    string.Compare(clause.ConditionText, conditionText, true) == 0 &&
                    clause.ConditionType == type)
                {
                    rtnClause = clause;
                    break;
                }
            }

            return rtnClause;
        }

        /// <summary>
        /// Find a fieldclause by it's ID.
        /// </summary>
        /// <param name="fieldClauseId">Field clause ID.</param>
        /// <returns>The field clause, or null if not found.</returns>
        public FieldClause FindByKey(long fieldClauseId)
        {
            // This returns the first match or null, the same as FindByFieldClauseNum.
            return this.FirstOrDefault(x => fieldClauseId == x.FieldClauseID);
        }

        /// <summary>
        /// Removes all FieldClauses that have show up in a particular placeholder.
        /// </summary>
        /// <param name="templateFieldId">Id of the placeholder.</param>
        public void RemoveAllForPlaceholder(long templateFieldId)
        {
            // Each pass searches again from the start and removes one match, so the loop ends once
            // none are left. The cost grows with the square of the list size.
            for (FieldClause clause = FindByTemplateField(templateFieldId); clause != null; clause = FindByTemplateField(templateFieldId))
            {
                Remove(clause);
            }
        }
    }

    /// <summary>
    /// Represents a list of field clauses and their nested sublists
    /// </summary>
    public class AdvancedFieldClauseList : List<FieldClause>
    {
        /// <summary>
        /// Translates a list of advanced field clauses into an ElementList
        /// </summary>
        /// <returns>An ElementList containing all the stored information regarding the advanced conditions</returns>
        public ElementList SerializeFromList()
        {
            // Only root clauses become top-level elements. Other clauses appear only when they are
            // nested under a root through the true and false IDs.
            ElementList advelements = new ElementList("advClause");

            Dictionary<long, FieldClause> Dict = new Dictionary<long, FieldClause>();

            AdvancedFieldClauseList RootClauses = new AdvancedFieldClauseList();

            foreach (FieldClause clause in this)
            {
                // For a quoted string, the last character is replaced with a space and the quoted
                // flag is cleared. For example, 'abc"' becomes 'abc '. This changes the clauses in
                // the list itself.
                if (clause.QuotedString && clause.StaticClauseText.Length > 0)
                {
                    clause.StaticClauseText = clause.StaticClauseText.Substring(0, clause.StaticClauseText.Length - 1) + " ";
                    clause.QuotedString = false;
                }

                // A repeated FieldClauseID throws ArgumentException from Dictionary.Add.
                Dict.Add(clause.FieldClauseID, clause);

                if (clause.AdvancedConditionRoot)
                    RootClauses.Add(clause);
            }

            foreach (FieldClause tempclause in RootClauses)
            {
                Element nextElement = BuildElements(tempclause, Dict);
                if (nextElement != null)
                    advelements.Add(nextElement);
            }

            return advelements;
        }

        private Element BuildElements(FieldClause current, Dictionary<long, FieldClause> dict)
        {
            Element falseChildElement = null;
            FieldClause falseclause;
            // An ID of zero or less, or an ID that is not in the dictionary, means there is no
            // branch. There is no guard against cycles, so a clause chain that loops back would
            // recurse until the stack overflows.
            if (current.FalseFieldClauseID > 0 && dict.TryGetValue(current.FalseFieldClauseID, out falseclause))
                falseChildElement = BuildElements(falseclause, dict);

            Element trueChildElement = null;
            FieldClause trueclause;
            if (current.TrueFieldClauseID > 0 && dict.TryGetValue(current.TrueFieldClauseID, out trueclause))
                trueChildElement = BuildElements(trueclause, dict);

            // Each child is nested as a whole Element under the onTrueModel or onFalseModel key in
            // the parent's property bag.
            Element result = FieldClause.ToElement(current);

            if (trueChildElement != null)
                ((IDictionary)result.Properties).Add("onTrueModel", trueChildElement);

            if (falseChildElement != null)
                ((IDictionary)result.Properties).Add("onFalseModel", falseChildElement);

            return result;
        }
    }
}
