/*
 * A typed list of department records, as returned by GetDepartments.
 */
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class DepartmentList : DataObjectList<Department>
    {
    }
}
