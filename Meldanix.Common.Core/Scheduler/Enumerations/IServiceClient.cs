using System;

namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public interface IServiceClient {
    }
}
