using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class KeywordInfoList {
        public void Add(object arg1) { throw new NotImplementedException(); }
        public int Count { get; set; }
    }
}
