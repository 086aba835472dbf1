using System;

namespace Meldanix.Common.Core.FullText {
    public class OCRResponse {
    }
}
