/*
 * Base for wrappers that keep one data record in a settable DataObject property.
 */
namespace Meldanix.PlatterManagement.DataObjects
{
    public abstract class DataObjectWrapper<T>
    {
        public T DataObject { get; set; }

        public DataObjectWrapper(T dataObject)
        {
            this.DataObject = dataObject;
        }
    }
}
