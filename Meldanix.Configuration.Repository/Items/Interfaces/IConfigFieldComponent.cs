/*
 * Field component contract: label, placeholder and visibility options, sizing, alignment and color
 * strings, a value data source, and flags for attachments, import, embedded viewing, lookups,
 * auto-complete and display modes. Read-only state can be read here but is changed only through
 * SetReadOnlyAsync, and the first and last validation attributes are fetched asynchronously.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Internal;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigFieldComponent : IConfigComponent, INotifyPropertyChanged, IDataAddress
    {
        /// <summary>
        /// Get-only here, and SetReadOnlyAsync is the only way this interface offers to change it,
        /// so an assignment cannot be written through a reference typed as this interface.
        /// </summary>
        bool IsReadOnly { get; }

        string Label { get; set; }
        bool IsRequired { get; set; }
        bool ShowLabel { get; set; }
        bool IsMultiline { get; set; }
        bool AllowResize { get; set; }
        bool ShowPlaceholder { get; set; }
        string PlaceholderText { get; set; }
        RepositoryItemType ValueDataSourceType { get; set; }
        ItemID ValueDataSourceID { get; set; }
        bool NoneOptionVisible { get; set; }
        bool DisplayAsFilter { get; set; }
        bool ShowAsDropDown { get; set; }

        string Width { get; set; }
        string Height { get; set; }
        string TextAlignment { get; set; }
        string BackgroundColor { get; set; }

        bool AllowAttach { get; set; }
        bool AutoDisplay { get; set; }
        bool AllowImport { get; set; }
        bool ShowEmbeddedViewer { get; set; }
        bool ShowOnlyConfiguredDataSetValues { get; set; }
        bool OtherItemsAllowed { get; set; }
        bool IsMultiAttributeAutoComplete { get; set; }
        bool DisplayAsRadioButtons { get; set; }
        bool AllowDisplayInNewWindow { get; set; }
        bool ShowDisplayInNewWindowButton { get; set; }
        bool CanCreateFromLookup { get; set; }

        Task SetReadOnlyAsync(bool value);

        /// <summary>
        /// Pairs with TextAlignment and supplies its combo-box style displayer; unlike column and
        /// row components, only text alignment has a displayer here.
        /// </summary>
        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();
        Task<IValidationAttribute> GetFirstAttributeAsync(CancellationToken cancellation = default);
        Task<IValidationAttribute> GetLastAttributeAsync(CancellationToken cancellation = default);
    }
}
