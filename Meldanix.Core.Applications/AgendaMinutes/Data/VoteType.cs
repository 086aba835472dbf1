using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents the vote type object
    /// </summary>
    public class VoteType : CoreDataObjectContainerDataSourceBased<amvotetype>
    {
        /// <summary>
        /// Get/set the ID
        /// </summary>
        public long ID
        {
            // Rows not yet saved have an ID of 0, so TemporaryID is used to tell them apart on the
            // client.
            get
            {
                return this.dataObject.amvotetypenum;
            }
            set
            {
                this.dataObject.amvotetypenum = value;
            }
        }

        /// <summary>
        /// Get/set the name
        /// </summary>
        public string Name
        {
            get
            {
                return this.dataObject.amvotetypename;
            }
            set
            {
                this.dataObject.amvotetypename = value;
            }
        }

        /// <summary>
        /// Get/set whether the vote uses yes or no
        /// </summary>
        public long VoteChoice
        {
            // Stored as a number rather than a bool; its values are set by the data layer and the
            // client.
            get
            {
                return this.dataObject.amvotechoice;
            }
            set
            {
                this.dataObject.amvotechoice = value;
            }
        }

        /// <summary>
        /// Get/set the sequence
        /// </summary>
        public long Sequence
        {
            get
            {
                return this.dataObject.seqnum;
            }
            set
            {
                this.dataObject.seqnum = value;
            }
        }

        /// <summary>
        /// Get/set the flags
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }
            set
            {
                this.dataObject.flags = value;
            }
        }

        /// <summary>
        /// Whether or not the record has been deleted
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// The ID that the client uses, since new items only have an ID of 0
        /// </summary>
        public long TemporaryID { get; set; }
    }
}
