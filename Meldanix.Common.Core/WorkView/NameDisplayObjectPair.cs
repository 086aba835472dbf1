using System;

namespace Meldanix.Common.Core.WorkView {
    public class NameDisplayObjectPair {
    }
}
