using System;

namespace Meldanix.Core
{
    ///<summary>
    ///Query element builder
    ///</summary>        
    internal class CustomClauseElementBuilder :  IQueryElementBuilder
    {
        /// <summary>
        /// Builds the Custom clause element
        /// </summary>        
        /// <param name="session">Session object to connect to Db</param>
        /// <param name="desc">The query clause description</param>
        /// <param name="state">The query state object</param>
        /// <param name="generatorState">The generator state object</param>
        /// <param name="queryElements">The query elements to add our new ones to</param>        
        public Boolean Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements)
        {
            DynamicFolderQueryElement folder = null;

            // A dynamic folder with a date range is replaced by a document date-range element, and
            // the folder itself is then not added.
            foreach (IQueryElement element in desc.CustomElements)
            {
                folder = element as DynamicFolderQueryElement;
                if (folder != null)
                {
                    if (folder.DateRange != null)
                    {
                        DateRangeQueryElement dateRange = new DateRangeQueryElement(session.DataSourceName, DateRangeQueryElement.DateRangeQueryType.Document);
                        dateRange.DateRanges.Add(folder.DateRange.Value);
                        queryElements.Add(dateRange);
                        continue;
                    }
                }
                
                queryElements.Add(element);
            }

            // State custom elements are added after the description's own; QueryElementSet ignores
            // any that are already present.
            foreach (IQueryElement element in state.CustomElements)
            {
                queryElements.Add(element);
            }
            // Always returns false, whatever was added.
            return false;

        }       
    }
}
