/*
 * Model of an ammotionvote row: the motion, its position among the agenda item's events and the
 * event time, all kept in the backing element.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>The vote event of a motion (ammotionvote): its place in the agenda item's events and its time.</summary>
    public class Vote : AmModelBase {
        public override string TableName {
            get { return "ammotionvote"; }
        }

        public long MotionID {
            get { return BackingElement.GetRequestProperty("ammotionnum", 0L); }
            set { BackingElement.SetProperty("ammotionnum", value); }
        }
        public long AgendaItemEventOrderID {
            get { return BackingElement.GetRequestProperty("amaieventordernum", 0L); }
            set { BackingElement.SetProperty("amaieventordernum", value); }
        }
        public DateTime Date {
            // A null or non-DateTime value reads as DateTime.MinValue, so callers test for that
            // value rather than for null.
            get { return BackingElement.GetProperty("ameventtime") is DateTime date ? date : DateTime.MinValue; }
            set { BackingElement.SetProperty("ameventtime", value); }
        }
    }
}
