using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A typed property of a <see cref="TaskConfigurationBase"/> wrapper: the name callers know it
    /// by, the name it is stored under in the task configuration, its type, owner, default value
    /// and settings.
    /// </summary>
    public sealed class TaskConfigurationProperty
    {
        private static readonly Dictionary<Type, List<TaskConfigurationProperty>> _registered =
            new Dictionary<Type, List<TaskConfigurationProperty>>();

        private TaskConfigurationProperty(string propertyName, string configurationPropertyName, Type propertyType,
            Type ownerType, object defaultValue, TaskConfigurationPropertySettings settings)
        {
            PropertyName = propertyName;
            ConfigurationPropertyName = configurationPropertyName;
            PropertyType = propertyType;
            OwnerType = ownerType;
            DefaultValue = defaultValue;
            Settings = settings;
        }

        /// <summary>Gets the name of the wrapper's property.</summary>
        public string PropertyName { get; }

        /// <summary>Gets the name the value is stored under in the task configuration.</summary>
        public string ConfigurationPropertyName { get; }

        public Type PropertyType { get; }

        public Type OwnerType { get; }

        /// <summary>Gets the value read when the task configuration holds none.</summary>
        public object DefaultValue { get; }

        public TaskConfigurationPropertySettings Settings { get; }

        /// <summary>Registers a property stored under its own name.</summary>
        public static TaskConfigurationProperty Register(string propertyName, Type propertyType, Type ownerType,
            object defaultValue = null, TaskConfigurationPropertySettings settings = null)
        {
            return Register(propertyName, propertyName, propertyType, ownerType, defaultValue, settings);
        }

        /// <summary>
        /// Registers a property stored under <paramref name="configurationPropertyName"/>. A value
        /// type with no default value gets the type's default.
        /// </summary>
        public static TaskConfigurationProperty Register(string propertyName, string configurationPropertyName,
            Type propertyType, Type ownerType, object defaultValue = null, TaskConfigurationPropertySettings settings = null)
        {
            if (defaultValue == null && propertyType.IsValueType)
            {
                defaultValue = Activator.CreateInstance(propertyType);
            }

            var property = new TaskConfigurationProperty(propertyName, configurationPropertyName, propertyType, ownerType,
                defaultValue, settings);
            lock (_registered)
            {
                if (!_registered.TryGetValue(ownerType, out List<TaskConfigurationProperty> list))
                {
                    list = new List<TaskConfigurationProperty>();
                    _registered.Add(ownerType, list);
                }
                list.Add(property);
            }
            return property;
        }

        /// <summary>
        /// Gets the properties registered for the type and its base types, in registration order.
        /// </summary>
        public static IEnumerable<TaskConfigurationProperty> GetProperties(Type ownerType)
        {
            var result = new List<TaskConfigurationProperty>();
            // Static fields register the properties; make sure they have run.
            for (Type type = ownerType; type != null; type = type.BaseType)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
            lock (_registered)
            {
                for (Type type = ownerType; type != null; type = type.BaseType)
                {
                    if (_registered.TryGetValue(type, out List<TaskConfigurationProperty> list))
                    {
                        result.InsertRange(0, list);
                    }
                }
            }
            return result;
        }
    }
}
