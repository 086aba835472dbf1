using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class PagedMemoryStream {
        public void Write(object arg1, int arg2, object arg3) { throw new NotImplementedException(); }
        public void Seek(int arg1, object arg2) { throw new NotImplementedException(); }
    }
}
