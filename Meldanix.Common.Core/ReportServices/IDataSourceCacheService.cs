using System;

namespace Meldanix.Common.Core.ReportServices {
    public interface IDataSourceCacheService {
        object GetItem(object arg1, object arg2, object arg3);
    }
}
