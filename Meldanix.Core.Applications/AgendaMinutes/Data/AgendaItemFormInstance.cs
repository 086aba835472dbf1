/*
 * Wraps a form instance data row so an agenda item can be tied to a form. It exposes the row's
 * form number, instance type, item type, revision and object number as typed properties. The
 * static methods each take a session, build a new data access object on it, and hand the wrapper
 * to it for lookup, insert, delete, update or a per-meeting list.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Form instance row whose object number points at an agenda item.
    /// </summary>
    public class AgendaItemFormInstance : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.ufforminstance>
    {
        /// <summary>
        /// Instance type value used for agenda items.
        /// </summary>
        public const long AGENDA_UFINSTANCE_TYPE = 1L;

        /// <summary>
        /// Sets no data object here; the properties dereference dataObject, so a row must be in
        /// place before they are used.
        /// </summary>
        public AgendaItemFormInstance()
        {
        }

        /// <summary>
        /// Stores the given row as the data object; the property setters below write into that
        /// stored row.
        /// </summary>
        public AgendaItemFormInstance(FenteLor.ufforminstance formInstanceDataObject)
        {
            dataObject = formInstanceDataObject;
        }

        /// <summary>
        /// Each property reads or writes one column of the wrapped row, with no conversion or range
        /// check.
        /// </summary>
        public long FormID
        {
            get { return dataObject.ufformnum; }
            set { dataObject.ufformnum = value; }
        }

        public long FormInstanceType
        {
            get { return dataObject.ufinstancetype; }
            set { dataObject.ufinstancetype = value; }
        }

        public long FormItemType
        {
            get { return dataObject.ufitemtype; }
            set { dataObject.ufitemtype = value; }
        }

        public long FormRevisionNumber
        {
            get { return dataObject.formrevnum; }
            set { dataObject.formrevnum = value; }
        }

        public long AgendaItemID
        {
            // The generic object number column holds the agenda item id here.
            get { return dataObject.ufobjectnum; }
            set { dataObject.ufobjectnum = value; }
        }

        /// <summary>
        /// Lookup goes through DataAccess, while Add, Delete, Update and GetListForMeeting use
        /// MinutesDataAccess.
        /// </summary>
        public static AgendaItemFormInstance GetFormInstanceForItem(Meldanix.Core.Session session, long itemId)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetItemLegacyFormInstance(itemId);
        }

        /// <summary>
        /// Add, Delete and Update pass the wrapper on as it is; none of them sets FormInstanceType
        /// or any other field first.
        /// </summary>
        public static void Add(Meldanix.Core.Session session, AgendaItemFormInstance itemFormInstance)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.AddAgendaItemFormInstance(itemFormInstance);
        }

        public static void Delete(Meldanix.Core.Session session, AgendaItemFormInstance itemFormInstance)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.DeleteAgendaItemFormInstance(itemFormInstance);
        }

        public static void Update(Meldanix.Core.Session session, AgendaItemFormInstance itemFormInstance)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateAgendaItemFormInstance(itemFormInstance);
        }

        /// <summary>
        /// Loads the form instances for all items of a meeting under the given outline type.
        /// </summary>
        public static AgendaItemFormInstanceList GetListForMeeting(Meldanix.Core.Session session, long meetingID, Meldanix.Applications.AgendaMinutes.Common.OutlineType outlineType)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetAgendaItemFormInstanceListForMeeting(meetingID, outlineType);
        }
    }
}
