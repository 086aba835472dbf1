using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// An import removed document types from a lifecycle: the lifecycle, the document types and
    /// the kind of import problem.
    /// </summary>
    public class LifecycleDocTypeRemoved {
        public LifecycleDocTypeRemoved(Name lifecycleName, IEnumerable<DocTypeInfo> removedDocTypes, ImportErrorType errorType) {
            LifecycleName = lifecycleName;
            RemovedDocTypes = removedDocTypes.ToList();
            ErrorType = errorType;
        }

        public Name LifecycleName { get; }

        public IEnumerable<DocTypeInfo> RemovedDocTypes { get; }

        public ImportErrorType ErrorType { get; }
    }
}
