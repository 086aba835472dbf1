using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// This class represents the meeting item sponsor data object
	/// </summary>
	[ElementClass(ElementSerialization.Reflection)]
	public class Sponsor : CoreDataObjectContainerSessionBased<FenteLor.amaisponsor>
	{
        /// <summary>
        /// A field kept by this class apart from the base class Session property; only the
        /// two-argument constructor sets it.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Sponsor()
        {
        }

        /// <summary>
        /// This constructor takes in a session and a sponsor data object
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="dataObject">The sponsor data object</param>
        public Sponsor(Session session, FenteLor.amaisponsor dataObject)
        {
            // The default constructor leaves this null.
            _session = session;
            this.dataObject = dataObject;
        }

        #region Public Properties

        /// <summary>
        /// Returns/Sets the item id this sponsor is tied to.
        /// </summary>
        [ElementField]
        public long ItemID
        {
            get { return this.dataObject.agendaitemnum; }
            set { this.dataObject.agendaitemnum = value; }
        }

        /// <summary>
        /// Returns/Sets the member id this sponsor represents
        /// </summary>
        [ElementField]
        public long MemberID
        {
            // The sponsor row is the pair of item and member; there is no separate sponsor ID.
            get { return this.dataObject.ammembernum; }
            set { this.dataObject.ammembernum = value; }
        }


        #endregion

        #region Public Static Methods

        /// <summary>
		/// This method gets sponsors for all of the items for a meeting.
		/// </summary>
		/// <param name="meetingID">Meeting id</param>
		/// <returns>A sponsor list</returns>
		public static SponsorList GetMeetingItemSponsors(Session session, long meetingID, OutlineType outlineType)
		{
			// Covers every item in the meeting for the given outline type, so one call loads all
			// sponsors at once.
			MinutesDataAccess myData = new MinutesDataAccess(session);
			return myData.GetMeetingItemSponsors(meetingID, outlineType);
		}

		/// <summary>
		/// This method adds an item sponsor
		/// </summary>

		/// <param name="sponsor">The sponsor to add</param>
        public static void Add(Session session, Sponsor sponsor)
		{
			// Both ItemID and MemberID must be set before adding, since together they identify the
			// row.
			MinutesDataAccess myData = new MinutesDataAccess(session);
			myData.AddItemSponsor(sponsor);

		}

		/// <summary>
		/// This method deletes an item sponsor
		/// </summary>
		public static void Delete(Session session, Sponsor sponsor)
		{
			// The row to remove is identified by the sponsor's item and member values.
			MinutesDataAccess myData = new MinutesDataAccess(session);
			myData.DeleteItemSponsor(sponsor);
		}



        #endregion
	}
}
