using System;

namespace Meldanix.Common.Core.ReportServices {
    public interface ISessionCacheService {
        object GetItem(object arg1, object arg2, object arg3);
    }
}
