using System;

namespace Meldanix.Common.Core.WorkView {
    public class FilterColumnModelList {
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
