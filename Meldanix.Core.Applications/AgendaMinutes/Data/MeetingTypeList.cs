using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// List of meeting types with static lookups; each lookup goes to the server on every call.
    /// </summary>
    public class MeetingTypeList : DataObjectList<MeetingType>
    {
        /// <summary>
        /// Gets all of the meeting types.
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        public static MeetingTypeList GetMeetingTypes(Session session)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            return db.GetMeetingTypes(); 

        }

		/// <summary>
		/// Gets all of the meeting types the active user has a certain right level to.
		/// </summary>
		/// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
		/// <param name="minimumPrivelege">The minimum MeetingTypePrivileges required to return the MeetingType.</param>
		/// <returns>The list of meeting types the user has a minimum privilege level to.</returns>
		public static MeetingTypeList GetMeetingTypeList( Session session, MeetingTypePrivileges minimumPrivelege )
		{
		    var db = new MeetingDataAccess(session);
            return db.GetMeetingTypeList(minimumPrivelege); 
		}
		
        /// <summary>
		/// Retrieves a single meeting type based on the passed in type name
		/// </summary>
		/// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
		/// <param name="typeName">The type name of the specific meeting type</param>
        /// <returns>The query return for the meeting type</returns>
        public static MeetingType GetMeetingTypeFromName( Session session, string typeName)
        {
			MeetingType typeToReturn = null;
            if (typeName.IsNotNullOrEmpty())
            {
                foreach (MeetingType type in GetMeetingTypes(session))
                {
                    if (type.Name == typeName)
                    {
						typeToReturn = type;
                        break;
                    }
                }
            }
            return typeToReturn;
        }

        /// <summary>
        /// Determines the list of meeting types that are to be published.
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <returns>List of MeetingTypes that are to be published.</returns>
        public static MeetingTypeList GetPublishedMeetingTypes(Session session)
        {
            PublicDataAccess pubAccess = new PublicDataAccess(session);
            return  pubAccess.GetPublishedMeetingTypes();
        }

		/// <summary>
		/// Gets the meeting types the active user has rights to create items for.
		/// </summary>
		/// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
		/// <returns>List of MeetingTypes the user can create items for.</returns>
       public static MeetingTypeList GetMeetingTypesUserHasCreateItemRightsTo(Session session)
       {
           AgendaUnityFormsDataAccess dataAccess = new AgendaUnityFormsDataAccess(session);
           return dataAccess.GetMeetingTypesUserHasCreateItemRightsTo();
       }
    }
}
