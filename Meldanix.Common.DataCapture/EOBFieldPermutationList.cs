/*
 * Collection type for EOBFieldPermutation rows; adds nothing to its list base.
 */
namespace Meldanix.Common.DataCapture
{
    public class EOBFieldPermutationList : Meldanix.Data.Legacy.DataObjectList<EOBFieldPermutation>
    {
    }
}
