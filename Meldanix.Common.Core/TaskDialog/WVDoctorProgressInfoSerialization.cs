using System;

namespace Meldanix.Common.Core.TaskDialog {
    public class WVDoctorProgressInfoSerialization {
        public static object FromElement(object arg1) { throw new NotImplementedException(); }
    }
}
