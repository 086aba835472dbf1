using System;

namespace Meldanix.Common.Core.WorkView {
    public class ImageView {
        public static object CreateView(object arg1) { throw new NotImplementedException(); }
    }
}
