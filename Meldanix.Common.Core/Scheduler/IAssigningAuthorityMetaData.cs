using System;

namespace Meldanix.Common.Core.Scheduler {
    public interface IAssigningAuthorityMetaData {
    }
}
