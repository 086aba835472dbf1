/*
 * Builds an IFilterQuery through five overloads. A query can start from a filter, from a filter
 * tied to a base class and object, from a class alone, from a class and a set of data addresses,
 * or from one props object.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.XmlDataMapping;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of FilterQueryService that its callers use.
    /// </summary>
    public interface IFilterQueryService
    {
        IFilterQuery CreateFilterQuery(ISession session, IFilter filter, bool suppressDefaultSort = false);
        /// <summary>
        /// In every overload that has it, objectStatus defaults to ObjectStatus.Active.
        /// </summary>
        IFilterQuery CreateFilterQuery(ISession session, IFilter filter, long baseClaseId, long baseObjectId, ObjectStatus objectStatus = ObjectStatus.Active, bool enableFullTextSearchConstraints = false);
        /// <summary>
        /// baseClassId and baseObjectId default to 0, and suppressDefaultSort and useDistinct to
        /// false.
        /// </summary>
        IFilterQuery CreateFilterQuery(ISession session, IClass wvClass, long baseClassId = 0L, long baseObjectId = 0L, bool suppressDefaultSort = false, bool useDistinct = false, ObjectStatus objectStatus = ObjectStatus.Active);
        IFilterQuery CreateFilterQuery(ISession session, IClass wvClass, System.Collections.Generic.IEnumerable<string> dataAddresses, ObjectStatus objectStatus = ObjectStatus.Active, bool includeFullFormattedText = false);
        /// <summary>
        /// Takes all options in a single props object instead of separate parameters.
        /// </summary>
        IFilterQuery CreateFilterQuery(Meldanix.WorkView.FilterQuery.ICreateFilterQueryPropsBase props);
    }
}
