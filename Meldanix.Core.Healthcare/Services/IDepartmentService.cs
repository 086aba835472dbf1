/*
 * Returns the department list for a given data source name.
 */
namespace Meldanix.Core.Healthcare.Services
{
	public interface IDepartmentService
	{
		DepartmentList GetDepartments(string dataSourceName);
	}
}
