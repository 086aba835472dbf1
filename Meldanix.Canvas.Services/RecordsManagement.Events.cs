/*
 * Serves records events on folders through three service methods. GetEvents returns the event list
 * only when every folder that resolves shares one event set. PostEvent and PostEventForList post
 * an event, using either the data source's current time or a caller-supplied epoch Date. A
 * supplied Date is used only when the event, looked up in the first folder's event set, has the
 * AllowUserDate flag; otherwise it is ignored without notice. Every folder lookup goes through
 * FolderingHelper.GetFolder with the OverrideSecurityForRMAdmin result, and PostEventForList
 * reports failures with _folderNameSerializer, which is declared with the hold methods.
 */
using Meldanix.Core;
using Meldanix.Core.Records;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System;
using System.Linq;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// For listing and posting events
    /// </summary>
    public partial class RecordsManagement : ServiceClassBase
    {
        /// <summary>
        /// Each RimEvent becomes an element with ID, a Name taken from NameLocalized, and an
        /// AllowDate boolean read from Flags. AllowDate tells the client whether the posting
        /// methods will use a supplied Date for that event.
        /// </summary>
        [ServiceParameterSerializer("GetEvents", "Events")]
        [ServiceParameterSerializer("GetEventsForList", "Evenets")]
        static private ElementSerializer<RimEvent> _eventSerializer = ElementSerializerFactory.BuildSerializer<RimEvent>()
            .AddProperty("ID")
            .AddProperty("NameLocalized").RenameTo("Name")
            .AddValue("AllowDate", (RimEvent e) => Meldanix.Common.FlagUtility.IsFlagSet(e.Flags, RimEvent.EventFlags.AllowUserDate))
            .CreateSerializer();

        /// <summary>
        /// Gets a list of events set on a folder
        /// </summary>
        [ServiceMethod("GetEvents")]
        [ServiceParameter("FolderList", true)]
        [ServiceParameter("Events", true, ServiceParameterDirection.Output)]
        private void GetEvents()
        {
            ElementList fldList = GetRequestElementList("FolderList");
            // Computed once and reused for every folder lookup below, rather than once per folder.
            bool oRMAdmin = Common.FolderingHelper.OverrideSecurityForRMAdmin(Session);
            // Starts empty, so the response always carries Events. It stays empty when the list is
            // empty, the first folder or its event set is missing, or the sets differ.
            RimEventList results = new RimEventList();

            if (fldList.Count > 0)
            {
                Folder fld1 = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(fldList[0] as Element, "ID"), false, oRMAdmin);
                if (fld1 != null)
                {
                    RimEventSet firstSet = fld1.FolderType.GetEventSet(fld1);
                    if (firstSet != null)
                    {
                        bool isIdentical = true;
                        // Compares each remaining folder's event set ID with the first one's.
                        // Folders that don't resolve are skipped and don't count as a mismatch.
                        // For example, sets 5, 5, 7 stop at the third folder and return no events,
                        // while 5, (missing folder), 5 returns set 5's events.
                        foreach (Element element in fldList.Skip(1))
                        {
                            Folder fld2 = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(element, "ID"), false, oRMAdmin);
                            if (fld2 != null)
                            {
                                var eventSet = fld2.FolderType.GetEventSet(fld2);
                                // A resolved folder with no event set counts as a mismatch, the
                                // same as a different set ID.
                                if (eventSet == null || eventSet.ID != firstSet.ID)
                                {
                                    isIdentical = false;
                                    break;
                                }
                            }
                        }
                        if (isIdentical)
                        {
                            // Any set would do here, because every compared set has the same ID as
                            // the first.
                            results = firstSet.GetEvents(Session);
                        }
                    }
                }
            }

            SoaResponse.AddParameter("Events", _eventSerializer.CreateElementList(results));
        }


        /// <summary>
        /// Posts an event on a folder
        /// </summary>
        [ServiceMethod("PostEvent")]
        [ServiceParameter("FolderID", true)]
        [ServiceParameter("EventID", true)]
        [ServiceParameter("Date", false)]
        [ServiceParameter("Result", true, ServiceParameterDirection.Output)]
        private void PostEvent()
        {
            Folder fld = Common.FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
            long eventId = GetRequestProperty("EventID", 0L);
            // -1 means no Date was supplied, and the server time below is used.
            long dateInEpoch = GetRequestProperty("Date", -1L);
            if (dateInEpoch != -1L)
            {
                // Finds the requested event in the folder's own event set so its flags can be
                // checked before the supplied date is accepted.
                RimEvent evt = fld.FolderType.GetEventSet(fld).GetEvents(Session).Find(eventId);
                if (Meldanix.Common.FlagUtility.IsFlagSet(evt.Flags, RimEvent.EventFlags.AllowUserDate))
                {
                    // Returns here so the server-time post below doesn't also run; the Result is
                    // whatever Folder.PostEvent returns.
                    SoaResponse.AddParameter("Result", fld.PostEvent(eventId, Public.Utility.EpochToDateTime(dateInEpoch)));
                    return;
                }
            }
            // Reached when Date is absent or the event doesn't allow user dates, in which case the
            // supplied epoch is discarded.
            SoaResponse.AddParameter("Result", fld.PostEvent(eventId, DataSource.GetDataSourceTime(Session.DataSourceName)));
        }


        /// <summary>
        /// Posts an event on multiple folders
        /// </summary>
        [ServiceMethod("PostEventForList")]
        [ServiceParameter("FolderList", true)]
        [ServiceParameter("EventID", true)]
        [ServiceParameter("Date", false)]
        [ServiceParameter("ErrList", false, ServiceParameterDirection.Output)]
        private void PostEventForList()
        {
            long eventId = GetRequestProperty("EventID", 0L);
            ElementList fldList = GetRequestElementList("FolderList");

            bool oRMAdmin = Common.FolderingHelper.OverrideSecurityForRMAdmin(Session);
            // Only the first folder decides whether the supplied Date is used, and that decision
            // then applies to every folder in the list.
            Folder firstFld = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(fldList[0] as Element, "ID"), false, oRMAdmin);
            long dateInEpoch = GetRequestProperty("Date", -1L);
            // Read once before the loop, so all folders get the same timestamp even when the
            // server time is used.
            DateTime date = DataSource.GetDataSourceTime(Session.DataSourceName);
            if (dateInEpoch != -1L)
            {
                RimEvent evt = firstFld.FolderType.GetEventSet(firstFld).GetEvents(Session).Find(eventId);
                if (Meldanix.Common.FlagUtility.IsFlagSet(evt.Flags, RimEvent.EventFlags.AllowUserDate))
                {
                    date = Public.Utility.EpochToDateTime(dateInEpoch);
                }
            }

            ElementList errList = new ElementList("ErrList");
            // Folders that don't resolve are skipped without an ErrList entry.
            foreach (Element element in fldList)
            {
                Folder fld = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(element, "ID"), false, oRMAdmin);
                if (fld != null)
                {
                    // Any result other than Success records the folder's name, and processing goes
                    // on with the next folder.
                    if (fld.PostEvent(eventId, date) != Meldanix.Foldering.FolderPostEventResult.Success)
                    {
                        errList.Add(_folderNameSerializer.CreateElement(fld));
                    }
                }
            }

            // ErrList is sent only when non-empty, so its absence means every resolved folder
            // posted successfully.
            if (errList.Count() > 0)
            {
                SoaResponse.AddParameter("ErrList", errList);
            }
        }
    }
}
