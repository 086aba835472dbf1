using System;

namespace Meldanix.Common.Core.WorkView.Attributes {
    public class ComponentPropertyAttribute : Attribute {
    }
}
