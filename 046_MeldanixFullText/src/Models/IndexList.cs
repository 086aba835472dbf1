using System;

namespace Meldanix.FullText.Models {
    public class IndexList {
        public IndexList() { }
        public IndexList(object arg1) { }
        public void AddRange(object arg1) { throw new NotImplementedException(); }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public void Remove(object arg1) { throw new NotImplementedException(); }
        public double Count { get; set; }
    }
}
