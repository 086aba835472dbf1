using System;

namespace Meldanix.Common.Core.AgendaMinutes {
    public class AgendaTree {
        public string Title { get; set; }
        public long ID { get; set; }
        public long ParentID { get; set; }
        public int Level { get; set; }
        public object Flags { get; set; }
        public bool IsSection { get; set; }
        public object Sequence { get; set; }
        public object Number { get; set; }
        public bool IsClosedSession { get; set; }
        public object Children { get; set; }
        public object Value { get; set; }
        public object ClosedSession { get; set; }
        public static object BuildTree(object arg1) { throw new NotImplementedException(); }
    }
}
