using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    public class ExternalQueryList : DataObjectList<ExternalQuery>
    {
    }
}
