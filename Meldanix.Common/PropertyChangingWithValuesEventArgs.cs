using System.ComponentModel;

namespace Meldanix.Common
{
    /// <summary>
    /// Data for the <see cref="INotifyPropertyChangingWithValues.PropertyChanging"/> event: the
    /// property that is changing, with its current and its new value.
    /// </summary>
    public class PropertyChangingWithValuesEventArgs : PropertyChangingEventArgs
    {
        public PropertyChangingWithValuesEventArgs(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
