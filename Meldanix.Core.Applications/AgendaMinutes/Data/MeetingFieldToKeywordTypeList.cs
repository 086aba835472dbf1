using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Represents a collection of <see cref="MeetingFieldToKeywordType"/> objects.
    /// </summary>
    [ElementClass]
    public class MeetingFieldToKeywordTypeList : DataObjectList<MeetingFieldToKeywordType>
    {
        #region ~ Constructors ~

        public MeetingFieldToKeywordTypeList()
        {
        }
        #endregion
    }
}
