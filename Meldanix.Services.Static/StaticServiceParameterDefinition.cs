/*
 * Holds one service method parameter's name, required flag and default value, set once from a
 * StaticServiceParameterAttribute or from explicit values and exposed through
 * IServiceMethodParameterDefinition. Equality and hashing use the name alone, ignoring case under
 * the current culture, so the flag and default play no part.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Services.Static
{
    internal class StaticServiceParameterDefinition : IServiceMethodParameterDefinition, IEquatable<StaticServiceParameterDefinition>
    {
        private readonly string _name;
        private readonly string _defaultValue;
        private readonly bool _required;

        /// <summary>
        /// The attribute's values are copied into readonly fields here, so the definition keeps
        /// them fixed afterwards.
        /// </summary>
        internal StaticServiceParameterDefinition(StaticServiceParameterAttribute spa)
        {
            _defaultValue = spa.DefaultValue;
            _required = spa.IsRequired;
            _name = spa.ParameterName;
        }

        internal StaticServiceParameterDefinition(string name, bool isRequired, string defaultValue)
        {
            _defaultValue = defaultValue;
            _required = isRequired;
            _name = name;
        }

        #region IServiceMethodParameterDefinition Members

        public string DefaultValue { get { return _defaultValue; } }
        public bool IsRequired { get { return _required; } }
        public string Name { get { return _name; } }

        #endregion

        #region IEquatable<Parameter> Members

        /// <summary>
        /// Case-insensitive name comparison; a null other throws.
        /// </summary>
        public bool Equals(StaticServiceParameterDefinition other)
        {
            // The ignoreCase overload uses the current culture, matching GetHashCode's comparer;
            // for example "Id" against "ID" returns 0, so they are equal.
            return String.Compare(Name, other.Name, true) == 0;
        }

        #endregion

        #region Implement Get Hash Code

        /// <summary>
        /// Case-insensitive hash, consistent with Equals: names differing only in case hash
        /// alike and are treated as one in a HashSet.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Name);
        }

        #endregion
    }
}
