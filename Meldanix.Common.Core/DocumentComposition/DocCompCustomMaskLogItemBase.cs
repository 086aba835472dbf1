using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class DocCompCustomMaskLogItemBase {
    }
}
