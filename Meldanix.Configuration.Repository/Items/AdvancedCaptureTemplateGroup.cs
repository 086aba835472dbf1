namespace Meldanix.Configuration.Repository.Items
{
    using System.ComponentModel;
    using Common.Core.Repository;
    using Data;
    using Helpers;
    using FenteLor;

    /// <summary>
    /// Defines a Template Capture Group.
    /// </summary>
    [RepositoryItem(RepositoryItemType.Template_Group)]
    public class AdvancedCaptureTemplateGroup : RepositoryItem<zoneocrformgroup>
    {
        /// <summary>
        /// The key under which an advanced capture step's misc settings hold the IDs of its
        /// selected template groups, comma separated (the key the server's step import and export
        /// reads).
        /// </summary>
        public const string SelectedGroupsIDSetting = "AdvCapTemplateGroupIDs";

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedCaptureTemplateGroup" /> class.
        /// </summary>
        /// <param name="repository">The repository the formgroup is associated with.</param>
        /// <param name="itemType">The type of repository item.</param>
        /// <param name="itemData">The item data.</param>
        public AdvancedCaptureTemplateGroup(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(
                repository,
                itemType,
                itemData,
                zoneocrformgroup.Columns.ZONEOCRFORMGRPNUM,
                zoneocrformgroup.Columns.ZONEOCRFORMGRPNAME)
        {
        }

        /// <summary>
        /// Gets or sets the ID number of the form group.
        /// </summary>
        public long TemplateGroupID
        {
            get
            {
                return dataObject.zoneocrformgrpnum;
            }

            set
            {
                // This setter can overwrite the primary ID column directly, which is the same
                // field DatabaseID reads.
                SetDataObjectProperty(TemplateGroupID, value, v => dataObject.zoneocrformgrpnum = v, new PropertyChangedEventArgs("TemplateGroupID"));
            }
        }

        /// <summary>
        ///  Gets or sets the name of the form group.
        /// </summary>
        public string TemplateGroupName
        {
            get
            {
                return dataObject.zoneocrformgrpname;
            }

            set
            {
                // The name comparison uses the current culture, unlike SAPContentServer.URL, which
                // compares ordinally.
                SetDataObjectProperty(TemplateGroupName, value, System.StringComparison.CurrentCulture, v => dataObject.zoneocrformgrpname = v, new PropertyChangedEventArgs("TemplateGroupName"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is selected.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
