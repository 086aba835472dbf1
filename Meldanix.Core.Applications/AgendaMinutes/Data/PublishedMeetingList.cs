using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Typed list of published meetings for public results.
    /// </summary>
    public class PublishedMeetingList : DataObjectList<PublishedMeeting>
    {
        /// <summary>
        /// Converts this list member class to an element list (to be used in the HandlerPlugin)
        /// </summary>
        /// <returns>The list of results converted to an element list</returns>
        public ElementList ToElementList()
        {
            // Each entry is named "Meeting"; meetings keep the order the data access layer
            // returned.
            var elementList = new ElementList("Meeting");
            foreach (var meeting in this)
            {
                elementList.Add(meeting.ToElement());
            }
            return elementList;
        }
    }
}
