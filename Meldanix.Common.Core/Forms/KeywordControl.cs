using Meldanix.Common.Forms;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Common.Core.Forms
{
    /// <summary>
    /// An HTML form field as its name reads: what it stands for, the keyword type it names (if any)
    /// and its instance. Made by <see cref="HTMLUtil.GetKeyControl"/>.
    /// </summary>
    public class KeywordControl
    {
        public KeywordControl(string elementName, ElementType elementType, KeywordType keywordType, long instanceID, FormResult formResult)
        {
            ElementName = elementName;
            ElementType = elementType;
            KeywordType = keywordType;
            InstanceID = instanceID;
            FormResult = formResult;
        }

        /// <summary>The field's name as it stands in the form (and in the post data).</summary>
        public string ElementName { get; private set; }

        public ElementType ElementType { get; private set; }

        /// <summary>The keyword type that a keyword, operator or flow field names; null for other fields or a name that matches no keyword type.</summary>
        public KeywordType KeywordType { get; private set; }

        /// <summary>The one-based instance from the name's "_n" ending; 1 when the name has none.</summary>
        public long InstanceID { get; private set; }

        /// <summary>For ElementTypeFormResult: the result the button gives; ContinueDefault otherwise.</summary>
        public FormResult FormResult { get; private set; }

        /// <summary>True when the name resolved to a keyword type.</summary>
        public bool IsValid
        {
            get { return KeywordType != null; }
        }
    }
}
