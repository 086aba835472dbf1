using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Configuration
{
    /// <summary>
    /// A field of a workflow HTML form that the task builds itself: a keyword type, or a property
    /// of the item, with how the form shows it.
    /// </summary>
    public class FormField : IFormField
    {
        /// <summary>
        /// A keyword type field.
        /// </summary>
        /// <param name="keyTypeName">The keyword type's name.</param>
        /// <param name="keyTypeItemID">The keyword type.</param>
        public FormField(string keyTypeName, ItemID keyTypeItemID)
        {
            FieldType = FieldType.Keyword;
            KeyTypeName = keyTypeName;
            KeyTypeItemID = keyTypeItemID;
        }

        /// <summary>
        /// A property field.
        /// </summary>
        /// <param name="propertyName">The property's name.</param>
        public FormField(string propertyName)
        {
            FieldType = FieldType.Property;
            PropertyName = propertyName;
        }

        /// <summary>Gets the keyword type's name, for a keyword type field.</summary>
        public string KeyTypeName { get; }

        /// <summary>Gets the keyword type, for a keyword type field.</summary>
        public ItemID KeyTypeItemID { get; }

        /// <inheritdoc />
        public long KeyTypeID => KeyTypeItemID == null ? 0L : KeyTypeItemID.DatabaseID;

        /// <inheritdoc />
        public bool MultipleRows { get; set; }

        /// <inheritdoc />
        public long NumRows { get; set; }

        /// <inheritdoc />
        public FieldType FieldType { get; set; }

        /// <inheritdoc />
        public string DisplayName { get; set; }

        /// <inheritdoc />
        public string PropertyName { get; set; }

        /// <inheritdoc />
        public bool IsReadOnly { get; set; }

        /// <inheritdoc />
        public bool IsRequired { get; set; }
    }
}
