using System;

namespace Meldanix.Common.Core.WorkView {
    public enum FormattedTextConstants {
        FormattedTextElementBlackListedElements = 0,
        FormattedTextElementWhiteListedAttributes = 1,
        FormattedTextElementWhiteListedIframeDomains = 2,
    }
}
