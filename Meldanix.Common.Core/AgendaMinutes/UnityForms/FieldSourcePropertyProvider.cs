using System;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public class FieldSourcePropertyProvider {
        public bool IsFieldSourceSupported(object arg1) { throw new NotImplementedException(); }
    }
}
