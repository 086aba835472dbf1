using System;

namespace Meldanix.Common.Core.WorkView.Attributes {
    /// <summary>
    /// Names the component property (as written in the component's configuration, e.g. "allow-attach")
    /// that a WorkView component member stands for; the optional flag is given for the yes/no
    /// properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ComponentPropertyAttribute : Attribute {
        public ComponentPropertyAttribute(string propertyName) : this(propertyName, false) {
        }

        public ComponentPropertyAttribute(string propertyName, bool flag) {
            PropertyName = propertyName;
            Flag = flag;
        }

        public string PropertyName { get; }

        public bool Flag { get; }
    }
}
