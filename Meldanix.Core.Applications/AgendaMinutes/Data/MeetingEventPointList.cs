using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Represents a collection of <see cref="MeetingEventPoint"/> objects.
    /// </summary>
    public class MeetingEventPointList : DataObjectList<MeetingEventPoint>
    {
        #region ~ Constructors ~

        public MeetingEventPointList()
        {
        }

        #endregion
    }
}
