/*
 * Runs saved filter queries and reads their parts. Execute and ExecuteCount take the same query,
 * constraint and sort arguments. The three Get methods read a filter's view attributes,
 * constraints and sorts.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface IFilterQueryServiceAccess
    {
        /// <summary>
        /// Only Execute takes a maximum, and its result comes back as one string.
        /// </summary>
        string Execute(
            Meldanix.Unity.WorkView.ExecutableFilterQuery filterQuery,
            Meldanix.Unity.WorkView.FilterConstraintList constraints,
            Meldanix.Unity.WorkView.FilterSortList sorts,
            long maximum);

        long ExecuteCount(
            Meldanix.Unity.WorkView.ExecutableFilterQuery filterQuery,
            Meldanix.Unity.WorkView.FilterConstraintList constraints,
            Meldanix.Unity.WorkView.FilterSortList sorts);
        Meldanix.Unity.WorkView.FilterViewAttributeList GetViewAttributesForFilter(Meldanix.Unity.WorkView.Filter filter);

        Meldanix.Unity.WorkView.FilterConstraintList GetConstraintsForFilter(Meldanix.Unity.WorkView.Filter filter);

        Meldanix.Unity.WorkView.FilterSortList GetSortsForFilter(Meldanix.Unity.WorkView.Filter filter);

    }
}
