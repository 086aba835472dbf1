using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A list of Privilege objects.
    /// </summary>
    public class PrivilegeList : DataObjectList<Privilege>
    {
        /// <summary>
        /// Initializes a new instance of the PrivilegeList class.
        /// </summary>
        public PrivilegeList()
        {
        }
    }
}
