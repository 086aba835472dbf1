using System;

namespace Meldanix.Common.Core.WorkView {
    public interface IWVApplication {
    }
}
