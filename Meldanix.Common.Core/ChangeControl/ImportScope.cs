using System.Collections.Generic;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The biggest scope under which reparenting happens during an import: the items of the scope.
    /// </summary>
    public class ImportScope<T> {
        private readonly List<T> _items = new List<T>();

        public ImportScope() {
        }

        public ImportScope(IEnumerable<T> items) {
            if (items != null) _items.AddRange(items);
        }

        /// <summary>The items within the scope.</summary>
        public IReadOnlyList<T> Items {
            get { return _items; }
        }
    }
}
