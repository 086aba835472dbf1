using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingTypeXMotionTypeList : DataObjectList<MeetingTypeXMotionType>
    {
        /// <summary>
        /// Gets the list of each configured type of meeting and it's associating
        /// motion type.
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <returns>List of <see cref="MeetingTypeXMotionType"/> objects</returns>
        public static MeetingTypeXMotionTypeList GetMeetingTypesAssociatedWithMotionTypes(Session session)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            return db.GetMeetingTypesAssociatedWithMotionTypes();
        }

        /// <summary>
        /// Get the mapping of meeting types to motion types.
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <returns>A list populated with the mapped associations.</returns>
        public static MeetingTypeXMotionTypeList GetMotionTypeMappings(Session session)
        {
            DataAccess db = new DataAccess(session);
            return db.GetMotionTypeMappings();
        }
        
        /// <summary>
        /// Updates the meeting type to motion type mappings.
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <param name="meetingTypeMappings">The ids of the meeting types.</param>
        public static void UpdateMotionTypeXMeetingTypeMappings(Session session, MeetingTypeXMotionTypeList meetingTypeMappings)
        {
            DataAccess db = new DataAccess(session);
            db.UpdateMotionTypeXMeetingTypeMappings(meetingTypeMappings);
        }
       
        /// <summary>
        /// Override the FindAll method to return a list of the specific type. In this case
        /// MeetingTypeXMotionTypeList is returned cast to MeetingTypeXMotionTypeList.
        /// </summary>
        /// <param name="match">A delegate that represents the predicate to be tested.</param>
        /// <returns>A list of all elements that match the conditions.</returns>
        public new MeetingTypeXMotionTypeList FindAll(System.Predicate<MeetingTypeXMotionType> match)
        {
            IList<MeetingTypeXMotionType> searchResults = base.FindAll(match);
            // The matches are copied into a new list, so adding or removing entries there leaves
            // this list unchanged, though the items themselves are shared.
            MeetingTypeXMotionTypeList returnList = new MeetingTypeXMotionTypeList();
            returnList.AddRange(searchResults);
            return returnList;
        }
    }
}
