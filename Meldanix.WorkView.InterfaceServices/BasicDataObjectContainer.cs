using Meldanix.Common;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// Base class for the row wrappers, each of which holds exactly one non-null data object.
    /// </summary>
    internal class BasicDataObjectContainer<Tdataobject> where Tdataobject : DataObject
    {
        protected BasicDataObjectContainer(Tdataobject dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            DataObject = dataObject;
        }

        protected Tdataobject DataObject { get; private set; }

        /// <summary>
        /// Returns a copy of the underlying data object to allow external callers to
        /// prepare the data objecgt for updates, inserts, and deletes. Generally these method
        /// are called against the context that created the object and then discarded.
        /// </summary>
        /// <returns>a copy of the underlying data objecgt</returns>
        public Tdataobject GetDataObjectCopy()
        {
            // Callers get a clone, so editing it before a save leaves the wrapper's own state
            // untouched.
            return (Tdataobject)DataObject.Clone();
        }
    }
}
