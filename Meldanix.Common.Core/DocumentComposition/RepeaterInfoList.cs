using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class RepeaterInfoList {
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
