using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public interface IPostAddBase<T> {
        object CreateSerializer();
    }
}
