using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Event argument for task configuration value changes.
    /// </summary>
    public class TaskConfigurationChangedEventArgs : EventArgs {

        /// <summary>
        /// Constructor (old and new values)
        /// </summary>
        /// <param name="propertyName">Name of property changed</param>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValue">New value</param>
        public TaskConfigurationChangedEventArgs(string propertyName, object oldValue, object newValue) {
            // Each argument may be null, so a null old or new value can stand for "not set" and no
            // checks are made here.
            Guard.DoNotVerify(propertyName);
            Guard.DoNotVerify(oldValue);
            Guard.DoNotVerify(newValue);

            _propertyName = propertyName;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Constructor (old and new value function)
        /// </summary>
        /// <param name="propertyName">Name of property changed</param>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValueFunc">Function to obtain new value</param>
        public TaskConfigurationChangedEventArgs(string propertyName, object oldValue, Func<object> newValueFunc) {
            Guard.DoNotVerify(propertyName);
            Guard.DoNotVerify(oldValue);
            Guard.DoNotVerify(newValueFunc);

            _propertyName = propertyName;
            _oldValue = oldValue;
            _newValueFunc = newValueFunc;
        }

        /// <summary>
        /// Constructor (old and new value functions)
        /// </summary>
        /// <param name="propertyName">Name of property changed</param>
        /// <param name="oldValueFunc">Function to obtain old value</param>
        /// <param name="newValueFunc">Function to obtain new value</param>
        public TaskConfigurationChangedEventArgs(string propertyName, Func<object> oldValueFunc, Func<object> newValueFunc) {
            Guard.DoNotVerify(propertyName);
            // This checks the _oldValueFunc field, which is still null at this point, rather than
            // the oldValueFunc parameter.
            Guard.DoNotVerify(_oldValueFunc);
            Guard.DoNotVerify(newValueFunc);

            _propertyName = propertyName;
            _oldValueFunc = oldValueFunc;
            _newValueFunc = newValueFunc;
        }

        /// <summary>
        /// Name of property changed
        /// </summary>
        public string PropertyName {
            get { return _propertyName; }
        }
        private readonly string _propertyName;

        /// <summary>
        /// Old value
        /// </summary>
        public object OldValue {
            // A supplied function takes precedence over a stored value, and it runs again on every
            // read, so each read may give a different result.
            get {
                if (_oldValueFunc != null) {
                    return _oldValueFunc();
                }
                return _oldValue;
            }
        }
        private readonly object _oldValue;
        private readonly Func<object> _oldValueFunc;

        /// <summary>
        /// New value
        /// </summary>
        public object NewValue {
            // The new value is computed lazily: the function runs on each access, so reading
            // NewValue twice calls it twice.
            get {
                if (_newValueFunc != null) {
                    return _newValueFunc();
                }
                return _newValue;
            }
        }
        private readonly object _newValue;
        private readonly Func<object> _newValueFunc;
    }
}
