/*
 * Collection type for EOBDocumentClassificationPermutation rows; adds nothing to its list base.
 */
namespace Meldanix.Common.DataCapture
{
    public class EOBDocumentClassificationPermutationList : Meldanix.Data.Legacy.DataObjectList<EOBDocumentClassificationPermutation>
    {
    }
}
