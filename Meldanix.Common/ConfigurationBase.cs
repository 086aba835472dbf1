/*
 * Base for change-notifying configuration: a derived setter hands its backing field to
 * SetProperty, which validates, raises PropertyChanging, stores the value, then raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;

namespace Meldanix.Common
{
    /// <summary>
    /// The primary configuration base class.  All OnBase configuration classes
    /// should derive from ConfigurationBase.
    /// </summary>
    public class ConfigurationBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T prop, T value, string propertyName, Action validation = null)
        {
            // Equal values return early, so validation and both events are skipped.
            if (!Equals(prop, value))
            {
                if (validation != null)
                {
                    // A throwing validation leaves the field unchanged and raises no event.
                    validation();
                }
                this.OnPropertyChanging(propertyName);
                prop = value;
                this.OnPropertyChanged(propertyName);
            }
        }

        private void OnPropertyChanging(string propertyName)
        {
            // Reading the event into a local means a handler removed on another thread cannot turn
            // it null between the check and the call.
            PropertyChangingEventHandler handler = this.PropertyChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        private void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged handlers receive the name exactly as SetProperty was given it.
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }       

    }
}
