/*
 * Data presenter settings: name, label and help text, toggles for add-to-list, detach, refresh,
 * delete, create and resizing, association attribute IDs, sizing and color strings, and data
 * source and value data source IDs and types.
 */
using System.ComponentModel;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigDataPresenterComponent : IConfigComponent, INotifyPropertyChanged
    {
        /// <summary>
        /// Redeclares Name with a setter, which hides the read-only IConfigComponent.Name, so
        /// callers holding the base interface see only the getter.
        /// </summary>
        string Name { get; set; }
        string Label { get; set; }
        bool ShowLabel { get; set; }
        string HelpText { get; set; }

        bool AllowAddToList { get; set; }
        bool AllowDetach { get; set; }
        bool IsSameClassAssociation { get; set; }
        bool AllowRefresh { get; set; }
        bool AllowDelete { get; set; }
        bool AllowCreate { get; set; }
        bool Resizable { get; set; }

        Repository Repository { get; }
        ItemID SourceAttributeID { get; set; }
        ItemID LinkedAttributeID { get; set; }
        bool ConstrainToParent { get; set; }

        string Width { get; set; }
        string Height { get; set; }
        string BackgroundColor { get; set; }

        /// <summary>
        /// DataSourceType is get-only while ValueDataSourceType is settable, so only the value
        /// source's type can be assigned through this interface.
        /// </summary>
        RepositoryItemType DataSourceType { get; }
        ItemID DataSourceID { get; set; }
        RepositoryItemType ValueDataSourceType { get; set; }
        ItemID ValueDataSourceID { get; set; }
    }
}
