/*
 * A typed list of ICLearnedTableDefiniton rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICLearnedTableDefinitonList : Meldanix.Data.Legacy.DataObjectList<ICLearnedTableDefiniton>
    {
    }
}
