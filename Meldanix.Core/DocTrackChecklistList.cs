/*
 * Typed list of DocTrackChecklist objects on the common data-object list base.
 */
namespace Meldanix.Core
{
    using Meldanix.Data.Legacy;

    public class DocTrackChecklistList : DataObjectList<DocTrackChecklist>
    {
        public DocTrackChecklistList() : base()
        {
        }
    }
}
