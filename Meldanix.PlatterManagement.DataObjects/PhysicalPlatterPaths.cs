/*
 * Exposes only the last used drive of a physicalplatterpaths record, read-only, along with a list
 * type that adds nothing to DataObjectList.
 */
using Meldanix.Data.Legacy;

using PPPBM = FenteLor.physicalplatterpaths;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class PhysicalPlatterPaths : DataObjectContainer<PPPBM>
    {
        #region Properties

        public string LastUsedDrive
        {
            get { return dataObject.lastuseddrive; }
        }

        #endregion
    }

    public class PhysicalPlatterPathsList : DataObjectList<PhysicalPlatterPaths>
    {
    }
}
