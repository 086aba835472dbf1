/*
 * Holds one service method parameter's name, required flag and default value, filled either from a
 * ServiceParameterAttribute or from explicit values, and ServiceMethod keeps lists of these for
 * its inputs and outputs. The nested comparer lets collections treat two parameters with the same
 * name as equal.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Services
{
    class ServiceParameter : IServiceMethodParameterDefinition
    {
        /// <summary>
        /// Names match case-insensitively in both Equals and GetHashCode, so hashed
        /// collections will treat "Id" and "ID" as the same key.
        /// </summary>
        internal class ServiceParameterComparer : IEqualityComparer<ServiceParameter> {
            public bool Equals(ServiceParameter x, ServiceParameter y) {
                // Ignore-case compare under the current culture, the same rule the hash below
                // uses, so names that compare equal also hash equal.
                return String.Compare(x.Name, y.Name, true) == 0;
            }

            public int GetHashCode(ServiceParameter parameter) {
                return StringComparer.CurrentCultureIgnoreCase.GetHashCode(parameter.Name);
            }
        }

        /// <summary>
        /// Set only by the constructors and exposed read-only, so a parameter never changes after
        /// it is built.
        /// </summary>
        String _defaultValue;
        bool _required;
        String _name;

        /// <summary>
        /// Copies the attribute's values into fields, so later changes to the attribute are not
        /// seen here.
        /// </summary>
        internal ServiceParameter(ServiceParameterAttribute spa)
        {
            _defaultValue = spa.DefaultValue;
            _required = spa.IsRequired;
            _name = spa.ParameterName;
        }

        internal ServiceParameter(String name, bool isRequired, String defaultValue)
        {
            _defaultValue = defaultValue;
            _required = isRequired;
            _name = name;
        }

        public String DefaultValue
        {
            get { return _defaultValue; }
        }

        public bool IsRequired
        {
            get { return _required; }
        }

        public String Name
        {
            get { return _name; }

        }
    }
}
