using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class CalendarModel {
        public static object CreateFromElement(object arg1) { throw new NotImplementedException(); }
    }
}
