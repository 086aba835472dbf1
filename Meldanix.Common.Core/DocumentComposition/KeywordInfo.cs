using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class KeywordInfo {
        public void Initialize(object arg1) { throw new NotImplementedException(); }
        public string KeyTypeName { get; set; }
        public long KeyTypeID { get; set; }
        public object LocalizedValue { get; set; }
    }
}
