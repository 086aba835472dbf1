/*
 * Holds a style name and value pair and raises PropertyChanged when either one actually changes. A
 * change runs the virtual hook first, so a derived class can react before listeners are notified.
 * Only the value is settable from outside, because the name's setter is private.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// base class for workview style items
    /// </summary>
    public abstract class WVStyleBase : INotifyPropertyChanged
    {
        private string _styleName;
        private string _styleValue;

        protected WVStyleBase(string styleName, string styleValue)
        {
            _styleName = styleName;
            _styleValue = styleValue;
        }

        public string StyleName
        {
            get { return _styleName; }
            private set
            {
                // A culture-sensitive comparison decides whether the new value differs; setting an
                // equal value raises nothing.
                if (!String.Equals(_styleName, value, StringComparison.CurrentCulture))
                {
                    _styleName = value;
                    OnStyleNameChanged();
                    OnPropertyChanged();
                }
            }
        }

        public string StyleValue
        {
            get { return _styleValue; }
            set
            {
                // The same rule applies here: an equal value is ignored. Otherwise the derived
                // hook runs before PropertyChanged fires.
                if (!String.Equals(_styleValue, value, StringComparison.CurrentCulture))
                {
                    _styleValue = value;
                    OnStyleValueChanged();
                    OnPropertyChanged();
                }
            }
        }

        protected virtual void OnStyleNameChanged()
        {
        }

        protected virtual void OnStyleValueChanged()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the StyleName and StyleValue
        /// setters report their own names.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
