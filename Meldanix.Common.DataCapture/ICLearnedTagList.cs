/*
 * A typed list of ICLearnedTag rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICLearnedTagList : Meldanix.Data.Legacy.DataObjectList<ICLearnedTag>
    {
    }
}
