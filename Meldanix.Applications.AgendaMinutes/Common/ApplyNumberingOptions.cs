using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class ApplyNumberingOptions {
        public object GetLevelOption(object arg1) { throw new NotImplementedException(); }
        public bool SkipNumberedItems { get; set; }
        public object GetCurrentNumber(object arg1) { throw new NotImplementedException(); }
        public void IncrementCurrentNumber(object arg1) { throw new NotImplementedException(); }
        public void SetCurrentNumber(int arg1, object arg2) { throw new NotImplementedException(); }
        public object Section { get; set; }
        public object MeetingSections { get; set; }
        public object MeetingAgendaItems { get; set; }
        public bool IsContinuousNumbering { get; set; }
        public object SectionItemType { get; set; }
        public object AgendaItemType { get; set; }
        public object LevelOptions { get; set; }
    }
}
