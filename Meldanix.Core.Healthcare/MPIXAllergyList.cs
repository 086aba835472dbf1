/*
 * Typed list of the allergy objects returned by GetAllergies.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class MPIXAllergyList : DataObjectList<MPIXAllergy>
    {
    }
}
