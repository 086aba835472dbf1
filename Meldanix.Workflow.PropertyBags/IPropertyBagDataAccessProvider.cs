using Meldanix.Data;
using Meldanix.Workflow.Data;

namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Returns data access for the table bound to the given data object type in the named data
    /// source.
    /// </summary>
    public interface IPropertyBagDataAccessProvider {
        /// <summary>
        /// See the class constructor for each data object type to see what class it is bound to
        /// </summary>
        /// <typeparam name="Tdataobject"></typeparam>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        IPropertyBagDataAccess GetDataAccessForTable<Tdataobject>(string dataSource) where Tdataobject : DataObject, new();
    }
}
