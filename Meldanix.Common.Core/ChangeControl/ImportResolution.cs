using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportResolution {
        public object ToMaybe() { throw new NotImplementedException(); }
    }
}
