/*
 * Typed list of the medical alerts returned by GetMedicalAlerts.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class MPIXMedicalAlertList : DataObjectList<MPIXMedicalAlert>
    {
    }
}
