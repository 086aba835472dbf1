/*
 * Typed DataObjectList of ICDocumentClassificationPermutation, adding no members of its own.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICDocumentClassificationPermutationList : Meldanix.Data.Legacy.DataObjectList<ICDocumentClassificationPermutation>
    {
    }
}
