/*
 * Holds agenda item status types and loads them once per session cache. The first call reads them
 * through MeetingDataAccess and stores the list under CacheKey.AgendaItemStatusTypeList. Later
 * calls return that same cached instance, so changes made to it are seen by every later caller
 * using that cache. GetById and GetDefaultItemStatusType search this cached list.
 */
using System.Linq;
using System.Collections.Generic;
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemStatusTypeList : Meldanix.Data.Legacy.DataObjectList<AgendaItemStatusType>
    {
        public static AgendaItemStatusTypeList GetAgendaItemStatusTypeList(Meldanix.Core.Session session)
        {
            AgendaItemStatusTypeList statusTypes = null;
            // A missing cache entry leaves statusTypes null, which is what triggers the database
            // load below.
            session.Cache.TryGetItem<AgendaItemStatusTypeList>(CacheKey.AgendaItemStatusTypeList, out statusTypes);
            if (statusTypes == null)
            {
                MeetingDataAccess dataAccess = new MeetingDataAccess(session);
                statusTypes = dataAccess.GetAgendaItemStatusTypeList();
                session.Cache.AddItem(CacheKey.AgendaItemStatusTypeList, statusTypes);
            }
            return statusTypes;
        }

        public static AgendaItemStatusType GetById(Meldanix.Core.Session session, long id)
        {
            // Returns the first type with a matching ID. When none matches, it returns a new empty
            // AgendaItemStatusType instead of null, so callers should check the result's ID rather
            // than test for null.
            return ((IEnumerable<AgendaItemStatusType>)GetAgendaItemStatusTypeList(session)).FirstOrDefault(l => l.ID == id) ?? new AgendaItemStatusType();
        }

        public static AgendaItemStatusType GetDefaultItemStatusType(Meldanix.Core.Session session)
        {
            // If several types have the default bit set, the first one in list order wins. If none
            // has it, a new empty instance is returned.
            return ((IEnumerable<AgendaItemStatusType>)GetAgendaItemStatusTypeList(session)).FirstOrDefault(l => l.IsDefault) ?? new AgendaItemStatusType();
        }

        public AgendaItemStatusTypeList()
        {
        }
    }
}
