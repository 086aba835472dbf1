using System;

namespace Meldanix.Common.Core.Briefcase {
    public class FieldApplicationIds {
        public static object IsValid(object arg1) { throw new NotImplementedException(); }
    }
}
