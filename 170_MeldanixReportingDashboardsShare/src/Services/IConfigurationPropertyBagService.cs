using System;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IConfigurationPropertyBagService {
        bool Get(object arg1, object arg2);
        ConfigurationPropertyTypeCode GetConfigurationPropertyTypeCode(Type type);
        object GetList(object arg1, object arg2);
        void SetList(object arg1, object arg2, object arg3);
    }
}
