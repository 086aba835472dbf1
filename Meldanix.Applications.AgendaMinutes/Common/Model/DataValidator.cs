using System;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class DataValidator {
        public DataValidator(string arg1, bool arg2, object arg3) { }
        public DataValidator(object arg1, object arg2, object arg3, object arg4) { }
        public DataValidator(string arg1, object arg2, object arg3, object arg4, object arg5) { }
        public void Inject(object arg1) { throw new NotImplementedException(); }
        public Element Serialize() { throw new NotImplementedException(); }
        public string Name { get; set; }
        public static object VALIDATION_STORE { get; set; }
        public object Mask { get; set; }
    }
}
