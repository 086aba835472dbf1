/*
 * Declares filter constraint reads with an optional user number defaulting to 0, and insert and
 * update of rmfilterconstraint rows for a data source. Delete takes the constraint object itself,
 * with no data source name.
 */
using Meldanix.Data.StaticQuery;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IFilterConstraintDataAccess
    {
        ICoreObjectList<IFilterConstraint> GetFilterConstraints(string dataSourceName, long userNum = 0);
        void InsertFilterConstraint(string dataSourceName, rmfilterconstraint filterConstraint);
        void UpdateFilterConstraint(string dataSourceName, rmfilterconstraint filterConstraint);
        void DeleteFilterConstraint(IFilterConstraint filterConstraint);
    }
}
