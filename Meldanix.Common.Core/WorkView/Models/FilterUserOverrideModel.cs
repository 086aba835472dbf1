using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class FilterUserOverrideModel {
        public static object CreateFromElementList(object arg1) { throw new NotImplementedException(); }
        public static object CreateElementList(object arg1) { throw new NotImplementedException(); }
    }
}
