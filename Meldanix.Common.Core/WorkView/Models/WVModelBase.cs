using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class WVModelBase {
        public static object CreateFromElementList(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object WVModelBaseList { get; set; }
    }
}
