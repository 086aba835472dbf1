using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class ApplicationModel {
        public static object CreateFromElementList(object arg1) { throw new NotImplementedException(); }
    }
}
