/*
 * Holds agenda item types, loads them and converts them to elements. GetList reads through
 * MeetingDataAccess once and keeps the list in the session cache under
 * CacheKey.AgendaItemTypeList. Every later call returns that same instance. GetFromMeetingTypeId
 * skips the cache and queries AgendaUnityFormsDataAccess on each call. ToElementList turns any
 * list, cached or not, into an ElementList.
 */
using System.Collections.Generic;
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemTypeList : Meldanix.Data.Legacy.DataObjectList<AgendaItemType>
    {
        /// <summary>
        /// Adds one element per item in list order to an ElementList named "AgendaItemType". An
        /// empty list yields an empty ElementList.
        /// </summary>
        public Meldanix.Types.ElementList ToElementList()
        {
            Meldanix.Types.ElementList elementList = new Meldanix.Types.ElementList("AgendaItemType");
            foreach (AgendaItemType itemType in (IEnumerable<AgendaItemType>)this)
            {
                elementList.Add((Meldanix.Public.IElement)itemType.ToElement());
            }
            return elementList;
        }

        public static AgendaItemTypeList GetList(Meldanix.Core.Session session)
        {
            AgendaItemTypeList itemTypes = null;
            // When nothing is cached under the key, itemTypes stays null, and that triggers the
            // load and cache insert below.
            session.Cache.TryGetItem<AgendaItemTypeList>(CacheKey.AgendaItemTypeList, out itemTypes);
            if (itemTypes == null)
            {
                MeetingDataAccess dataAccess = new MeetingDataAccess(session);
                itemTypes = dataAccess.GetAgendaItemTypeList();
                session.Cache.AddItem(CacheKey.AgendaItemTypeList, itemTypes);
            }
            return itemTypes;
        }

        public static AgendaItemTypeList GetFromMeetingTypeId(Meldanix.Core.Session session, long meetingTypeId)
        {
            Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess dataAccess = new Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess(session);
            return dataAccess.GetAgendaItemTypesForMeetingType(meetingTypeId);
        }

        public AgendaItemTypeList()
        {
        }
    }
}
