/*
 * A typed list of ICTagPermutation rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICTagPermutationList : Meldanix.Data.Legacy.DataObjectList<ICTagPermutation>
    {
    }
}
