/*
 * Returns the department list for a data source, loaded through DepartmentDataAccess and kept by
 * CoreUtility under CacheKey.HealthcareDepartments.
 */
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
	public class DepartmentService:IDepartmentService
	{
		public DepartmentList GetDepartments(string dataSourceName)
		{
			return CoreUtility.GetDatasourceCollection<DepartmentList>(dataSourceName, (dsn) =>
			{
				return new DepartmentDataAccess(dsn).GetDepartments();
			}, CacheKey.HealthcareDepartments);
		}
	}
}
