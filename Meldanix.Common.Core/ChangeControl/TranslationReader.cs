using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class TranslationReader {
        public object Parse() { throw new NotImplementedException(); }
        public static object FromStream(object arg1, object arg2, bool arg3) { throw new NotImplementedException(); }
        public static object VerifyConvertToInt64(object arg1, string arg2, object arg3) { throw new NotImplementedException(); }
    }
}
