using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Typed collection used as the cached result for configured relationship types.
    /// </summary>
    internal class RelationshipTypeList : DataObjectList<RelationshipType>
    {
        public RelationshipTypeList()
        {
        }
    }
}
