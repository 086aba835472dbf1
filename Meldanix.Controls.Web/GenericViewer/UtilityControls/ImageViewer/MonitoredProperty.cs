/*
 * Wraps a value that can only be changed through Set, and records whether Set has ever been
 * called.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    public class MonitoredProperty<T> : IModified<T>
    {
        //Constructors
        public MonitoredProperty() { }
        //Variables
        T _value;
        /// <summary>
        /// Once true, this flag never returns to false, because its setter is private and only Set
        /// assigns it.
        /// </summary>
        bool _modified;

        //public accessors

	    public T Value
	    {
	        get { return _value; }
	    }

	    /// <summary>
	    /// Marks the property modified even when the new value equals the old one.
	    /// </summary>
	    public void Set(T value)
        {
            _value = value;
            modified = true;
        }

        public bool modified
        {
            get { return _modified; }
            private set { _modified = value; }
        }
    }
}
