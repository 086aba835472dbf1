using System.Text.RegularExpressions;
using Meldanix.Types;

namespace Meldanix.Common.Canvas
{
    /// <summary>
    /// A client side check of one field (Name): whether it is required, its longest length, a
    /// pattern it must match, an input mask, and the message shown when the value fails.
    /// </summary>
    public class DataValidator
    {
        /// <summary>
        /// The property name under which validators are stored in an element.
        /// </summary>
        public const string VALIDATION_STORE = "Validation";

        public DataValidator(string name, bool required, string message)
        {
            Name = name;
            Required = required;
            Message = message;
        }

        public DataValidator(string name, int maxLength, bool required = false, string customRangeMessage = null)
            : this(name, required, customRangeMessage)
        {
            MaxLength = maxLength;
        }

        public DataValidator(string name, string regex, RegexOptions options, string message)
            : this(name, false, message)
        {
            Regex = regex;
            Options = options;
        }

        public DataValidator(string name, string regex, RegexOptions options, int maxLength, string message)
            : this(name, regex, options, message)
        {
            MaxLength = maxLength;
        }

        public DataValidator(string name, string regex, RegexOptions options, bool required, string message)
            : this(name, regex, options, message)
        {
            Required = required;
        }

        /// <summary>
        /// The name of the field checked.
        /// </summary>
        public string Name { get; }

        public bool Required { get; }

        /// <summary>
        /// The longest value allowed; zero when the length is not checked.
        /// </summary>
        public int MaxLength { get; }

        /// <summary>
        /// The pattern the value must match, or null.
        /// </summary>
        public string Regex { get; }

        public RegexOptions Options { get; }

        /// <summary>
        /// The input mask the client applies, or null.
        /// </summary>
        public string Mask { get; set; }

        public string Message { get; }

        /// <summary>
        /// The validator as an element named after the field.
        /// </summary>
        public Element Serialize()
        {
            Element element = new Element(Name);
            element[nameof(Name)] = Name;
            element[nameof(Required)] = Required;
            element[nameof(MaxLength)] = (long)MaxLength;
            element[nameof(Regex)] = Regex;
            element[nameof(Options)] = (long)Options;
            element[nameof(Mask)] = Mask;
            element[nameof(Message)] = Message;
            return element;
        }

        /// <summary>
        /// Stores this validator in the given element under <see cref="VALIDATION_STORE"/>.
        /// </summary>
        public void Inject(Element element)
        {
            element[VALIDATION_STORE] = Serialize();
        }
    }
}
