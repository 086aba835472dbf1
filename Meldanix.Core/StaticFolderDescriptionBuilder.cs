/*
 * Turns a static-folder query into clause descriptions for the query generator. Without the
 * Intersect flag, it produces one clause carrying the StaticFolderQueryElement stored in the query
 * state under "StaticFolderItem". With Intersect, it groups the query's keyword type containers,
 * including those inside container groups, by clause key. Each distinct key becomes one clause
 * that also carries that element.
 */
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Core
{
    internal class StaticFolderDescriptionBuilder : DisplayItemClauseDescriptionBuilder
    {
        internal StaticFolderDescriptionBuilder(DocumentQuery.FolderFilterFlags flags)
        {
            _flags = flags;
        }

        #region QueryClauseDescriptionBuilder Members

        /// <summary>
        /// Appends to the caller's list and always returns true.
        /// </summary>
        public override bool AddClauses(List<QueryClauseDescription> clauseList)
        {
            if (FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Intersect))
            {
                // Containers that produce equal keys share one clause description, so each
                // distinct key yields one UNION component.
                Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauses = new Dictionary<QueryClauseDescriptionKey, QueryClauseDescription>();
                foreach (Keywords.IKeywordTypeContainer container in this.QueryState.KeywordTypeContainers)
                {
                    addTypeContainerToClauseList(container, clauses);
                }
                foreach (IKeywordTypeContainerGroup group in this.QueryState.KeywordTypeContainerGroups)
                {
                    foreach (Keywords.IKeywordTypeContainer container in group.GetKeywordTypeContainers())
                    {
                        addTypeContainerToClauseList(container, clauses);
                    }
                }
                foreach (QueryClauseDescription desc in clauses.Values)
                {
                    clauseList.Add(desc);
                }
            }
            else
            {
                QueryClauseDescription desc = new QueryClauseDescription();
                // the static folder item is in the query state from when it was built
                desc.CustomElements.Add(this.QueryState.GetItem<StaticFolderQueryElement>("StaticFolderItem"));
                clauseList.Add(desc);
            }

            return true;
        }

        /// <summary>
        /// A container whose key cannot be built is skipped. Otherwise a description is created on
        /// the first occurrence of its key. The container is added to the description every time,
        /// and the description is stored only after it has been filled.
        /// </summary>
        private void addTypeContainerToClauseList(Keywords.IKeywordTypeContainer typeContainer, Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauses)
        {
            QueryClauseDescriptionKey key = new QueryClauseDescriptionKey();
            if (!AddToClauseDictionaryKey(key, typeContainer))
            {
                return;
            }

            QueryClauseDescription desc;
            bool firstOccurrence = false;

            if (!clauses.TryGetValue(key, out desc))
            {
                // this is the first time we have come across this type
                desc = CreateQueryClauseDescription(typeContainer);
                // the static folder item is in the query state from when it was built
                desc.CustomElements.Add(this.QueryState.GetItem<StaticFolderQueryElement>("StaticFolderItem"));
                firstOccurrence = true;
            }

            AddKeywordTypeContainerToQueryClause(typeContainer, desc);

            if (firstOccurrence)
            {
                clauses.Add(key, desc);
            }
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// The flags are read in AddClauses to choose between the single-clause and the per-key
        /// layout.
        /// </summary>
        private DocumentQuery.FolderFilterFlags _flags;

        #endregion
    }
}
