using System;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Typed view over a task configuration: each property of a derived class is a registered
    /// <see cref="TaskConfigurationProperty"/> read from and written to the wrapped configuration,
    /// so several views over one configuration share its values.
    /// </summary>
    public class TaskConfigurationBase : INotifyPropertyChanged
    {
        public TaskConfigurationBase(ITaskConfiguration configuration)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets the wrapped task configuration.</summary>
        public ITaskConfiguration Configuration { get; }

        /// <summary>
        /// Gets the stored value of the property as its type, or its default value when none is
        /// stored, passed through the property's getter hook.
        /// </summary>
        public object GetValue(TaskConfigurationProperty property)
        {
            object value = Configuration.ContainsKey(property.ConfigurationPropertyName)
                ? Configuration[property.ConfigurationPropertyName]
                : null;
            value = value == null ? property.DefaultValue : FromStored(property.PropertyType, value);

            Func<TaskConfigurationBase, TaskConfigurationProperty, object, object> coerce = property.Settings?.CoercePropertyGetter;
            return coerce == null ? value : coerce(this, property, value);
        }

        /// <summary>
        /// Stores the value (enumerations as their number; null removes it). When the value read
        /// back differs from before, runs the property's changed callback and raises PropertyChanged.
        /// </summary>
        public void SetValue(TaskConfigurationProperty property, object value)
        {
            object oldValue = GetValue(property);
            if (value == null)
            {
                Configuration.Remove(property.ConfigurationPropertyName);
            }
            else
            {
                Configuration[property.ConfigurationPropertyName] = value is Enum || value is int
                    ? Convert.ToInt64(value, CultureInfo.InvariantCulture)
                    : value;
            }

            object newValue = GetValue(property);
            if (!Equals(oldValue, newValue))
            {
                property.Settings?.ChangedCallback?.Invoke(this, property, oldValue, newValue);
                OnPropertyChanged(property.PropertyName);
            }
        }

        /// <summary>
        /// Writes the default value of every registered property into the configuration, then
        /// lets the derived class set its own defaults.
        /// </summary>
        public void SetDefaultConfiguration()
        {
            foreach (TaskConfigurationProperty property in TaskConfigurationProperty.GetProperties(GetType()))
            {
                SetValue(property, property.DefaultValue);
            }
            SetDefaultConfigurationOverride();
        }

        protected virtual void SetDefaultConfigurationOverride()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static object FromStored(Type type, object value)
        {
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }
}
