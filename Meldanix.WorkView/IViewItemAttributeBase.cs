namespace Meldanix.WorkView
{
    public partial interface IViewItemAttributeBase : IViewItem, ICoreObjectIndexedById, Meldanix.WorkView.Internal.IDataAddress
    {
        /// <summary>
        /// AttributeID and LastAttributeID can differ when the item's address passes through
        /// related attributes.
        /// </summary>
        long AttributeID { get; }
        long LastAttributeID { get; }
        bool IsReadOnly { get; }
        bool IsRequired { get; }

        /// <summary>
        /// Indicates whether text box placeholders are displayed for mask patterns.
        /// </summary>
        bool IsDisplayPlaceholder { get; }

        /// <summary>
        /// Indicates whether the attribute's label is shown.
        /// </summary>
        bool IsShowLabel { get; }

        /// <summary>
        /// Gives the text shown in an empty box, used with IsDisplayPlaceholder.
        /// </summary>
        string GetPlaceholderText();

        bool DisableDisplayInNewWindow { get; }
    }
}
