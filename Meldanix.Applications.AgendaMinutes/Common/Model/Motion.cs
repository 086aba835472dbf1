/*
 * A motion of the ammotion table: its text, the member who moved it and the member who seconded
 * it, its vote type and result, and its place by agenda item, section and event order. Apart from
 * the votes, its values are plain properties rather than column values kept in the backing
 * element. The votes come from the element's "votes" list.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class Motion : AmModelBase {
        public override string TableName {
            get { return "ammotion"; }
        }

        public string Text { get; set; }
        public DateTime EventTime { get; set; }
        public long TypeID { get; set; }
        public long MovedBy { get; set; }
        public long SecondBy { get; set; }
        /// <summary>The member who seconded the motion; the same value as SecondBy.</summary>
        public long SecondedBy {
            get { return SecondBy; }
            set { SecondBy = value; }
        }
        public long VoteType { get; set; }
        /// <summary>The outcome of the motion.</summary>
        public MotionResult Result { get; set; }
        public long ResultTypeID { get; set; }
        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsAltered { get; set; }
        public void Clean() { throw new NotImplementedException(); }
        public object MotionVote { get; set; }
        public long EventOrder { get; set; }
        public object IsActivated() { throw new NotImplementedException(); }
        public long MotionSeriesID { get; set; }
        public void SetId(object arg1) { throw new NotImplementedException(); }
        public long ParentID { get; set; }
        public long AgendaItemId { get; set; }
        public long SectionID { get; set; }
        public long AgendaItemEventOrderID { get; set; }
        public string MotionTypeName { get; set; }
        public string Notes { get; set; }
        public DateTime Date { get; set; }
        /// <summary>The members' votes, the "votes" list the entity sets on its element.</summary>
        public MotionVoteCollection Votes {
            // Each read builds a new MotionVoteCollection. When no "votes" entry is present, a new
            // empty ElementList is passed as the default, so the result is not built from null.
            get { return new MotionVoteCollection(BackingElement.GetRequestProperty("votes", new Meldanix.Types.ElementList())); }
        }
    }
}
