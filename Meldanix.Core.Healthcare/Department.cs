/*
 * Wraps a department record's ID and name, and loads a data source's departments through
 * DepartmentService.
 */
using Meldanix.Core.Healthcare.Data;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    public class Department : CoreDataObjectContainerDataSourceBased<meddepartment>, IDataIndexedById, IDataIndexedByName
    {
        public const long UnspecifiedDepartmentBugFixValue = 1;
        public Department()
        {
        }

        public long ID
        {
            get { return dataObject.dptnum; }
            set { dataObject.dptnum = value; }
        }

        public string Name
        {
            get { return dataObject.dptname; }
            set { dataObject.dptname = value; }
        }

        /// <summary>
        /// A new DepartmentService is created on every call, and its result is returned unchanged.
        /// </summary>
        public static DepartmentList GetDepartments(string dataSourceName)
        {
            var departmentService = new DepartmentService();
            return departmentService.GetDepartments(dataSourceName);
        }

    }
}
