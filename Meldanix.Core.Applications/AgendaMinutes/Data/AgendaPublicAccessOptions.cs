/*
 * Holds the agenda public-access settings as an amwoption record. It exposes raw flag words and
 * numeric limits, along with booleans that each test the bits of one enum member.
 * GetAgendaPublicAccessOptions loads the stored record, falls back to built-in defaults when there
 * is none, and then sets IsSearchTextAvailable from the stored SearchText bit combined with
 * whether any full-text search is licensed. GetAgendaPublicAccessOptionsFromCache puts that load
 * behind session.Cache under CacheKey.AgendaPublicAccessOptions. IsSearchTextAvailable is the only
 * member not kept in the record, so FromElement leaves it false and it must be set again after any
 * other way of building the object.
 */
using System;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaPublicAccessOptions : DataObjectContainer<amwoption>
    {
        /// <summary>
        /// These defaults are used only by GetAgendaPublicAccessOptions when no options record is
        /// stored.
        /// </summary>
        private const long DEFAULT_DOCLINKS_FLAGS = 63L;
        private const long DEFAULT_SEARCH_FLAGS = 7L;
        private const long DEFAULT_LEGISLATIVE_FLAGS = 0L;
        private const long DEFAULT_RESULTS_FLAGS = 223L;
        private const long DEFAULT_VIEWMEETING_FLAGS = 0L;
        private const long DEFAULT_ITEMSPERPAGE = 25L;
        /// <summary>
        /// One value seeds both SearchBefore and SearchAfter.
        /// </summary>
        private const long DEFAULT_SEARCH_BEFORE_AFTER = 10L;
        private const long DEFAULT_SEARCH_LIMIT = 100L;

        public AgendaPublicAccessOptions()
        {
        }

        /// <summary>
        /// Adopts the given record as the backing dataObject for all properties except
        /// IsSearchTextAvailable.
        /// </summary>
        public AgendaPublicAccessOptions(amwoption option)
        {
            dataObject = option;
        }

        #region Public Properties

        /// <summary>
        /// This bit set is decoded by IsAgenda through IsVideo.
        /// </summary>
        public long DocLinkFlags
        {
            get { return dataObject.doclinkflags; }

            set { dataObject.doclinkflags = value; }
        }

        /// <summary>
        /// This bit set is decoded by IsSearchText, IsMeetingTypes and IsDateRangeOptions.
        /// </summary>
        public long SearchFlags
        {
            get { return dataObject.searchflags; }

            set { dataObject.searchflags = value; }
        }

        public long LegislativeFlags
        {
            get { return dataObject.legislativeflags; }

            set { dataObject.legislativeflags = value; }
        }

        /// <summary>
        /// This bit set is decoded by IsTabbed and IsUpcomingSeperate.
        /// </summary>
        public long ResultFlags
        {
            get { return dataObject.resultflags; }

            set { dataObject.resultflags = value; }
        }

        public long ViewMeetingFlags
        {
            get { return dataObject.viewmeetingflags; }

            set { dataObject.viewmeetingflags = value; }
        }

        public long SearchLimit
        {
            get { return dataObject.searchlimit; }

            set { dataObject.searchlimit = value; }
        }

        public long ItemsPerPage
        {
            get { return dataObject.itemsperpage; }

            set { dataObject.itemsperpage = value; }
        }

        public long SearchBefore
        {
            get { return dataObject.searchbefore; }

            set { dataObject.searchbefore = value; }
        }

        public long SearchAfter
        {
            get { return dataObject.searchafter; }

            set { dataObject.searchafter = value; }
        }

        public long SearchType
        {
            get { return dataObject.searchtype; }

            set { dataObject.searchtype = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }

            set { dataObject.flags = value; }
        }

        public bool IsAgenda
        {
            get
            {
                // Like each flag property below, this masks the flag word with one enum value and
                // compares the result to that value, so it is true only when every bit of the
                // value is set. For example, if a member's value were 4, DocLinkFlags 5 would give
                // 5 & 4 = 4, which is true, and DocLinkFlags 3 would give 0, which is false.
                var agendaOutlineFlagValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksAgenda;
                return agendaOutlineFlagValue == (long) PublicAccessOption.DocumentLinksAgenda;
            }
        }

        public bool IsPacket
        {
            get
            {
                var packetOutlineFlagValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksAgendaPacket;
                return packetOutlineFlagValue == (long) PublicAccessOption.DocumentLinksAgendaPacket;
            }
        }

        public bool IsActionSummary
        {
            get
            {
                var actionSummaryFlagValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksActionSummary;
                return actionSummaryFlagValue == (long) PublicAccessOption.DocumentLinksActionSummary;
            }
        }

        public bool IsMinutes
        {
            get
            {
                var minutesFlagValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksMinutes;
                return minutesFlagValue == (long) PublicAccessOption.DocumentLinksMinutes;
            }
        }

        public bool IsMinutesPacket
        {
            get
            {
                var minutesOutlineFlagValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksMinutesPacket;
                return minutesOutlineFlagValue == (long) PublicAccessOption.DocumentLinksMinutesPacket;
            }
        }

        public bool IsMaterials
        {
            get
            {
                var meetingMaterialsValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksMeetingMaterial;
                return meetingMaterialsValue == (long) PublicAccessOption.DocumentLinksMeetingMaterial;
            }
        }

        public bool IsVideo
        {
            get
            {
                var videoFlagValue = DocLinkFlags & (long) PublicAccessOption.DocumentLinksVideo;
                return videoFlagValue == (long) PublicAccessOption.DocumentLinksVideo;
            }
        }

        /// <summary>
        /// This reports only the stored setting. Whether text search can actually be offered is
        /// IsSearchTextAvailable, which also depends on licensing.
        /// </summary>
        public bool IsSearchText
        {
            get
            {
                var searchTextValue = SearchFlags & (long) PublicAccessSearchOption.SearchText;
                return searchTextValue == (long) PublicAccessSearchOption.SearchText;
            }
        }

        public bool IsMeetingTypes
        {
            get
            {
                var meetingTypesValue = SearchFlags & (long) PublicAccessSearchOption.MeetingTypes;
                return meetingTypesValue == (long) PublicAccessSearchOption.MeetingTypes;
            }
        }

        public bool IsDateRangeOptions
        {
            get
            {
                var dateRangeValue = SearchFlags & (long) PublicAccessSearchOption.DateRange;
                return dateRangeValue == (long) PublicAccessSearchOption.DateRange;
            }
        }

        /// <summary>
        /// This is not stored in the record and is false on a new instance.
        /// GetAgendaPublicAccessOptions is the method that sets it.
        /// </summary>
        public bool IsSearchTextAvailable { get; set; }

        public bool IsTabbed
        {
            get
            {
                var tabbedResultFlagValue = ResultFlags & (long) PublicAccessMeetingResultType.Tabbed;
                return tabbedResultFlagValue == (long) PublicAccessMeetingResultType.Tabbed;
            }
        }

        public bool IsUpcomingSeperate
        {
            get
            {
                var flagValue = ResultFlags & (long) PublicAccessMeetingResultType.UpcomingSeperate;
                return flagValue == (long) PublicAccessMeetingResultType.UpcomingSeperate;
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Reads eleven keys, none of which has a fallback, so a value that cannot be converted
        /// throws. IsSearchTextAvailable stays false.
        /// </summary>
        public static AgendaPublicAccessOptions FromElement(Element elm)
        {
            return new AgendaPublicAccessOptions
                   {
                       DocLinkFlags = Convert.ToInt64(elm["doclinkflags"]),
                       SearchFlags = Convert.ToInt64(elm["searchflags"]),
                       LegislativeFlags = Convert.ToInt64(elm["legislativeflags"]),
                       ResultFlags = Convert.ToInt64(elm["resultflags"]),
                       ViewMeetingFlags = Convert.ToInt64(elm["viewmeetingflags"]),
                       SearchLimit = Convert.ToInt64(elm["searchlimit"]),
                       ItemsPerPage = Convert.ToInt64(elm["itemsperpage"]),
                       SearchBefore = Convert.ToInt64(elm["searchbefore"]),
                       SearchAfter = Convert.ToInt64(elm["searchafter"]),
                       SearchType = Convert.ToInt64(elm["searchtype"]),
                       Flags = Convert.ToInt64(elm["flags"])
                   };
        }

        public static AgendaPublicAccessOptions GetAgendaPublicAccessOptions(Session session)
        {
            var dal = new PublicDataAccess(session);
            var options = dal.GetAgendaPublicAccessOptions();
            // The licence check runs before the null test, so the defaults below go through the
            // same licence check as stored options.
            var isFullTextSearchLicensed = dal.IsAnyFullTextSearchLicensed(session);

            // With no stored record, the defaults fill every field except Flags, which keeps the
            // new record's starting value.
            if (options == null)
            {
                //Set Defaults
                options = new AgendaPublicAccessOptions
                {
                    DocLinkFlags = DEFAULT_DOCLINKS_FLAGS,
                    SearchFlags = DEFAULT_SEARCH_FLAGS,
                    LegislativeFlags = DEFAULT_LEGISLATIVE_FLAGS,
                    ResultFlags = DEFAULT_RESULTS_FLAGS,
                    ViewMeetingFlags = DEFAULT_VIEWMEETING_FLAGS,
                    ItemsPerPage = DEFAULT_ITEMSPERPAGE,
                    SearchBefore = DEFAULT_SEARCH_BEFORE_AFTER,
                    SearchAfter = DEFAULT_SEARCH_BEFORE_AFTER,
                    SearchLimit = DEFAULT_SEARCH_LIMIT,
                    SearchType = (long) PublicAccessSearchType.FullText
                };
            }

            // Both conditions are required. For example, a set SearchText bit with no full-text
            // licence gives false. The else branch writes false explicitly, so the result always
            // reflects the current licence check and not any earlier value.
            if (options.IsSearchText && isFullTextSearchLicensed)
            {
                options.IsSearchTextAvailable = true;
            }
            else
            {
                options.IsSearchTextAvailable = false;
            }

            return options;
        }

        /// <summary>
        /// Reloads only when TryGetItem finds no entry. Otherwise the cached instance is returned
        /// as is, so later changes to stored options or licensing are not seen while the entry
        /// remains.
        /// </summary>
        public static AgendaPublicAccessOptions GetAgendaPublicAccessOptionsFromCache(Session session)
        {
            AgendaPublicAccessOptions options;

            if (!session.Cache.TryGetItem(CacheKey.AgendaPublicAccessOptions, out options))
            {
                options = GetAgendaPublicAccessOptions(session);

                if (options == null)
                {
                    options = new AgendaPublicAccessOptions();
                }

                session.Cache.AddItem(CacheKey.AgendaPublicAccessOptions, options);
            }

            return options;
        }

        /// <summary>
        /// Passes the page map list straight through, with no fallback, unlike the options above.
        /// </summary>
        public static PublicAccessPageMapList GetAgendaPublicAccessPageMapList(Session session)
        {
            var dal = new PublicDataAccess(session);
            return dal.GetPageMapList();
        }

        #endregion Public Static Methods
    }
}
