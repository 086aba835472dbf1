using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a URL to open a work view object by attribute in a Unity Client.
    /// </summary>
    public class OpenWorkViewObjectByAttributeGenerator : UpopGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// The name of the attribute for the work view object being opened by the action.
        /// </summary>
        /// <remarks>
        /// The value of the attribute must be unique within the attribute name.
        /// </remarks>
        public string AttributeName { get; set; }

        /// <summary>
        /// The attribute value of what work view object will be opened by the action.
        /// </summary>
        public string AttributeValue { get; set; }

        /// <summary>
        /// The object definition type ID of the work view object we want to open by attribute.
        /// </summary>
        public long ClassID { get; internal set; }

        /// <summary>
        /// Internal so ClassID can only be assigned inside this assembly, while the attribute name
        /// and value stay publicly settable.
        /// </summary>
        internal OpenWorkViewObjectByAttributeGenerator()
        {
        }

        /// <summary>
        /// Allows derived classes to provide actions with specialized behavior.
        /// </summary>
        /// <returns>A new open work view object by attribute action.</returns>
        protected virtual Meldanix.Canvas.Automation.OpenWorkviewObjectByAttributeAction GenerateAction()
        {
            return new Meldanix.Canvas.Automation.OpenWorkviewObjectByAttributeAction();
        }

        /// <summary>
        /// Used to generate a work view object by attribute URL.
        /// </summary>
        /// <returns>A work view object by attribute URL link string.</returns>
        /// <exception cref="System.InvalidOperationException">The AttributeName was not set.-or-
        /// The AttributeValue was not set.-or-The ClassID was not set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            // The three values are assigned after GenerateAction, so they override anything a
            // derived action preset.
            var action = GenerateAction();
            action.ClassId = ClassID;
            action.AttributeName = AttributeName;
            action.AttributeValue = AttributeValue;
            return CreateUpopLink(action);
        }

        /// <summary>
        /// Document, formatted text and relation attributes are reported invalid for lookup by
        /// attribute; every other type returns false.
        /// </summary>
        internal static bool IsInvalidAttributeType(
            Meldanix.Unity.WorkView.AttributeType type)
        {
            return
                type == Meldanix.Unity.WorkView.AttributeType.Document ||
                type == Meldanix.Unity.WorkView.AttributeType.FormattedText ||
                type == Meldanix.Unity.WorkView.AttributeType.Relation;
        }

        private void Validate()
        {
            if (ClassID <= 0)
            {
                throw new InvalidOperationException("ClassID must be greater than zero.");
            }
            // A whitespace-only name such as "  " fails too, because Trim leaves a zero-length
            // string.
            if (string.IsNullOrEmpty(AttributeName) || AttributeName.Trim().Length == 0)
            {
                throw new InvalidOperationException("AttributeName cannot be empty.");
            }
            // Same rule as the name: null, empty or whitespace-only values throw.
            if (string.IsNullOrEmpty(AttributeValue) || AttributeValue.Trim().Length == 0)
            {
                throw new InvalidOperationException("AttributeValue cannot be empty.");
            }
        }
    }
}
