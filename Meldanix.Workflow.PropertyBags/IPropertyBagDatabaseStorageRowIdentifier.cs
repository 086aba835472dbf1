/*
 * Gives the key of property bag database rows as an object array and as a parameter sequence.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagDatabaseStorageRowIdentifier {
        object[] ToArray();
        IEnumerable<object> ToParameterInfo();
    }
}
