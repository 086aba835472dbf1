using System;

namespace Meldanix.Common.Core.FullText {
    public class SearchResults {
        public int Count { get; set; }
        public object Results { get; set; }
        public object DisplayItems { get; set; }
        public object HitOverflow { get; set; }
        public void GetNthDoc(object arg1) { throw new NotImplementedException(); }
        public object CurrentItem { get; set; }
        public void Dispose() { throw new NotImplementedException(); }
        public void Sort(object arg1, object arg2) { throw new NotImplementedException(); }
        public object NewSearchReportJob() { throw new NotImplementedException(); }
        public void UnionWith(object arg1) { throw new NotImplementedException(); }
        public string DocName { get; set; }
    }
}
