namespace Meldanix.WorkView
{
    public partial interface IViewItemAttribute : IViewItemAttributeBase, IViewItem, ICoreObjectIndexedById, Meldanix.WorkView.Internal.IDataAddress
    {
        /// <summary>
        /// Attribute is the attribute this item shows; see IsDataSet for multi-row input.
        /// </summary>
        IAttribute Attribute { get; }
        /// <summary>
        /// For a ItemType attribute, indicates whether it can take multiple rows of input.
        /// 
        /// Also true for document items if document attachment is allowed and document import is enabled.
        /// </summary>
        bool IsDataSet { get; }
        bool IsCalendar { get; }
        /// <summary>
        /// True when the item reaches its attribute through a relationship.
        /// </summary>
        bool IsRelatedAttribute { get; }
        bool IsLookup { get; }
        /// <summary>
        /// LookupFilterID is only meaningful when IsLookup is true.
        /// </summary>
        long LookupFilterID { get; }
        bool Resizable { get; }
        bool IsMultiLine { get; }
        DatasetDisplayMode DatasetDisplayMode { get; }
        bool DisplayAsDropdown { get; }
        bool DisableCreateFromLookup { get; }
        /// <summary>
        /// The member name is spelled this way; renaming it breaks implementers and callers.
        /// </summary>
        bool IsMutliAttributeAutocomplete { get; }
        bool AllowNone { get; }
        bool AllowOther { get; }
        bool IsNewDatasetBehavior { get; }

        bool ShowFilterDataSetAsFilter { get; }
        bool DisplayAsRadioButtons { get; }
    }
}
