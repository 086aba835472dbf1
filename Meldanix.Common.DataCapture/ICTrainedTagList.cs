/*
 * A typed list of ICTrainedTag rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICTrainedTagList : Meldanix.Data.Legacy.DataObjectList<ICTrainedTag>
    {
    }
}
