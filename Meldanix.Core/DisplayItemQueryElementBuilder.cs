using System;
using Meldanix.Common;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// The DisplayItemQueryElementBuilder
    /// </summary>
    internal class DisplayItemQueryElementBuilder : IQueryElementBuilder
    {
        /// <summary>
        /// Builds the query element
        /// </summary>
        /// <param name="session">Session object </param>
        /// <param name="desc">The query description/clause object</param>
        /// <param name="state">The query state object</param>
        /// <param name="generatorState">The generator state object</param>
        /// <param name="queryElements">The query element list to build</param>
        public Boolean Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements)
        {
            //if we are counting, we don't need the select clause, unless we are running report queries
            if (!generatorState.Options.IsFlagSet(QueryGeneratorOptions.Count) || generatorState.Options.IsFlagSet(QueryGeneratorOptions.CountDisplayTokens))
            {                
                //Make a HashSet of sortFieldCodes to ensure that we don't include the same Sort Code twice..
                HashSet<String> sortFieldCodes = new HashSet<string>();

                //Walk the display list
                foreach (QueryDisplayItem item in state.DisplayItems)
                {
                    // The shared sortFieldCodes set lets each item skip sort codes that an earlier
                    // item already added.
                    item.CreateSortElement(session, desc, sortFieldCodes, generatorState, queryElements, state.QueryType);
                }
            }

            // Always returns false, even when sort elements were added.
            return false;
        }
    }
}
