using System;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// One choice of a combo box: the value stored (Name) and the text shown for it (Display).
    /// A choice made from the value alone shows the value itself.
    /// </summary>
    public class NameDisplayObjectPair {
        public NameDisplayObjectPair(string name)
            : this(name, name) {
        }

        public NameDisplayObjectPair(string name, string display) {
            Name = name;
            Display = display;
        }

        public string Name { get; private set; }

        public string Display { get; private set; }
    }
}
