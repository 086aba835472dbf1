/*
 * Maps an amvote row, keyed by amvotenum, onto its backing element. Each value is read and written
 * under its column name: the motion, the member, the vote type, the choice and the flags. The
 * member's names are read through the joined "ammembernum." keys, and IsDirty is held in the same
 * element.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>One member's vote on a motion (amvote). The client marks changed votes with IsDirty.</summary>
    public class MotionVote : AmModelBase {
        public override string TableName {
            get { return "amvote"; }
        }

        protected override string IdColumn {
            get { return "amvotenum"; }
        }

        public long MotionId {
            get { return BackingElement.GetRequestProperty("motionnum", 0L); }
            set { BackingElement.SetProperty("motionnum", value); }
        }
        public long MemberId {
            get { return BackingElement.GetRequestProperty("ammembernum", 0L); }
            set { BackingElement.SetProperty("ammembernum", value); }
        }
        public long VoteTypeId {
            get { return BackingElement.GetRequestProperty("amvotetypenum", 0L); }
            set { BackingElement.SetProperty("amvotetypenum", value); }
        }
        /// <summary>The member's choice on this vote.</summary>
        public VoteChoice Vote {
            // The choice is stored as a long and cast to VoteChoice in both directions. With 0L
            // passed as the default, a vote with no stored choice reads as (VoteChoice)0.
            get { return (VoteChoice)BackingElement.GetRequestProperty("amvotechoice", 0L); }
            set { BackingElement.SetProperty("amvotechoice", (long)value); }
        }
        /// <summary>The member's names, joined in from the member row when the votes are read.</summary>
        public string FirstName {
            // The names are read-only and use "as string". A value that is not a string gives
            // null, because no empty-string default applies here as it does in the settable
            // properties.
            get { return BackingElement.GetProperty("ammembernum.firstname") as string; }
        }
        public string LastName {
            get { return BackingElement.GetProperty("ammembernum.lastname") as string; }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        /// <summary>
        /// IsDirty is stored under "IsDirty" next to the column values, with false passed as the
        /// default.
        /// </summary>
        public bool IsDirty {
            get { return BackingElement.GetRequestProperty("IsDirty", false); }
            set { BackingElement.SetProperty("IsDirty", value); }
        }
    }
}
