using System;

namespace Meldanix.Common.Core.Minutes.Data {
    public class StringUtility {
        public static object InsertMissingCarriageReturnCharacters(object arg1) { throw new NotImplementedException(); }
    }
}
