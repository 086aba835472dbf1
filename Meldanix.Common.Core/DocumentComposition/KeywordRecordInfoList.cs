using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class KeywordRecordInfoList {
        public object Find(Delegate arg1) { throw new NotImplementedException(); }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public object FindAll(Delegate arg1) { throw new NotImplementedException(); }
    }
}
