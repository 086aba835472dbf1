using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DisposableObjectPool<T> {
        public DisposableObjectPool(Delegate arg1, object arg2) { }
    }
}
