/*
 * Nine system attribute kinds numbered zero through eight in declared order, so Keyword is the
 * default.
 */
using System;

namespace Meldanix.Common.Core.WorkView {
    public enum SystemAttributeType {
        Keyword = 0,
        Institution = 1,
        KeywordType = 2,
        Timestamp = 3,
        Creator = 4,
        DocDate = 5,
        StreamHandle = 6,
        CacheFileName = 7,
        ObjectFormat = 8,
    }
}
