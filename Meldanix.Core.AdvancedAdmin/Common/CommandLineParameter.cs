/*
 * Describes one command-line parameter as a fixed set of settings: its name, whether it is
 * required, whether its value is secure, and the validation pattern its value must match.
 */
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public class CommandLineParameter
    {
        public CommandLineParameter(string name, bool required, bool secure, string validationpattern) 
        {
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));
            _name = name;
            _required = required;
            _secure = secure;
            // A parameter expects a value exactly when a non-blank pattern is given; a null, empty
            // or whitespace pattern makes it a parameter that takes no value.
            _expectsValue = !string.IsNullOrWhiteSpace(validationpattern);
            _validationPattern = validationpattern;
        }

        /// <summary>
        /// Shortcut for a parameter whose value is not secure.
        /// </summary>
        public CommandLineParameter(string name, bool required, string validationpattern) : 
            this(name, required, false, validationpattern)
        {
        }

        private readonly string _name = null;
        public string Name => _name;

        private readonly bool _required = false;
        public bool Required => _required;

        private readonly bool _expectsValue = false;
        public bool ExpectsValue => _expectsValue;

        private readonly bool _secure = false;
        public bool Secure => _secure;

        private readonly string _validationPattern = null;
        public string ValidationPattern => _validationPattern;

    }
}
