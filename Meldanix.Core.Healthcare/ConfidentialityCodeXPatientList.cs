/*
 * A typed list of patient-to-confidentiality-code link records.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class ConfidentialityCodeXPatientList : DataObjectList<ConfidentialityCodeXPatient>
    {
    }
}
