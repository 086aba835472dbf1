/*
 * Presents one rmscreen record as a legacy screen component. Identity, names, class ID and editor
 * version are read from the record, and EditorVersion is the one member that writes back to it.
 * The display options are bits of the record's flags field, and some are stored inverted. With no
 * bits set, creation info, upload, the documents, forms and compose buttons, discussion options
 * and the ribbon all report true, and the other options report false. Component values with no
 * column behind them are fixed: ComponentID and sequence are 0, there is no parent, behaviors are
 * the defaults, IsDefault is true and there is no template.
 */
using Meldanix;
using Meldanix.Common;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Instances of the Screen class correspond to configured screens.
    /// </summary>
    internal class Screen : BasicDataObjectContainer<rmscreen>, ILegacyScreen
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards; DataSourceName returns it as
        /// is.
        /// </summary>
        private readonly string _dataSourceName;
        /// <summary>
        /// Made fresh for each instance, so two Screen objects built over the same record report
        /// different ComponentUUID values.
        /// </summary>
        private readonly Guid _uniqueID = Guid.NewGuid();

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Screen class.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="screen">The data object with screen data</param>
        public Screen(string dataSourceName, rmscreen screen) : base(screen)
        {
            // Runs after the base constructor has already taken the record, and before the name is
            // stored.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            _dataSourceName = dataSourceName;
        }
        #endregion

        #region IScreen Members
        #region Properties

        /// <inheritdoc/>
        public string DataSourceName => _dataSourceName;

        /// <summary>
        /// Returns the ID of this object
        /// </summary>
        /// <remarks>Implemented due to interface inheritance requirements.  Maps to ScreenID</remarks>
        public long ID => DataObject.screenid;

        /// <inheritdoc/>
        public long ComponentID => 0;

        /// <inheritdoc/>
        ComponentType IComponent.ComponentType => ComponentType.LegacyScreen;

        /// <inheritdoc/>
        long? IComponent.ParentID => null;

        /// <inheritdoc/>
        public string Name => DataObject.screenname;

        /// <inheritdoc/>
        long IComponent.Sequence => 0;

        /// <inheritdoc/>
        Guid IComponent.ComponentUUID => _uniqueID;  // this is never persisted

        /// <inheritdoc/>
        public EditorVersion EditorVersion
        {
            // The cast does no range check, so any stored number comes back as an EditorVersion,
            // even one with no named member.
            get => (EditorVersion)DataObject.editorversion;
            // Writes straight into the wrapped record, so anything else holding the same
            // DataObject sees the change.
            set => DataObject.editorversion = (long)value;
        }

        /// <inheritdoc/>
        public string DisplayName => DataObject.screentitle;

        ///<inheritdoc/>
        public string DisplayNameLocalized => DisplayName;

        ///<inheritdoc/>
        public string HelpText => null;

        ///<inheritdoc/>
        public string HelpTextLocalized => null;

        /// <inheritdoc/>
        ComponentScreenBehaviors IScreen.Behaviors => ComponentScreenBehaviors.Default; // Standard Screen

        /// <inheritdoc/>
        bool IScreen.IsDefault => true;

        /// <inheritdoc/>
        bool IScreen.HasTemplate => false;

        /// <inheritdoc/>
        public ComponentDataSourceType DataSourceType => ComponentDataSourceType.Class;

        /// <inheritdoc/>
        public long DataSourceID => DataObject.classid;
        
        /// <inheritdoc/>
        public bool IsShowCreationInformation => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.HideCreationInformation);

        /// <inheritdoc/>
        public bool IsShowRealNameVsUserName => FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.ShowRealNameVsUserName);

        /// <inheritdoc/>
        public bool IsShowDocumentCount => FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.ShowDocumentCount);
        /// <inheritdoc/>
        public bool AllowUpload => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.HideUploadInQuery);

        /// <inheritdoc/>
        public bool AllowGenerateEmail => FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.ExpandAllEmails);

        /// <inheritdoc/>
        public bool AllowGenerateHyperLink => FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.ExpandAllLinks);

        /// <inheritdoc/>
        public bool AllowGeneratePrint => FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.ShowStandardPrinting);

        /// <inheritdoc/>
        public bool ShowNotificationOptions => FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.ShowRibbonNotificationOptions);

        /// <inheritdoc/>
        public bool ShowDocumentsButton => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.DisableShowAllSupportingDocuments);

        /// <inheritdoc/>
        public bool ShowFormsButton => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.DisableOpenOrCreateForm);

        /// <inheritdoc/>
        public bool ShowComposeButton => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.DisableCompose);

        /// <inheritdoc/>
        public bool ShowDiscussionOptions => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.DisableDiscussionOptionsMenu);

        /// <inheritdoc/>
        public bool ShowRibbon => !FlagUtility.IsFlagSet(DataObject.flags, ScreenFlags.HideRibbonBar);

        /// <inheritdoc/>
        public ScreenFlags Flags => (ScreenFlags)DataObject.flags;

        #endregion Properties

        #region Methods
        /// <inheritdoc />
        public IEnumerable<(ComponentDataSourceType Type, long Id)> GetReferencedConfigDataForSecurity()
        {
            // A fresh empty sequence: this screen lists no class or other configuration data for
            // security checks to look at.
            return Enumerable.Empty<(ComponentDataSourceType, long)>();
        }
        #endregion Methods
        #endregion IScreen Members
        /// <summary>
        /// Returns the default Guid, which matches HasTemplate reporting false.
        /// </summary>
        Guid ITemplatedComponent.ContentTemplateUUID => default;

        /// <summary>
        /// An empty string rather than null, so callers can use the class name without a null
        /// check.
        /// </summary>
        string IStyledComponent.CSSClass => string.Empty;

        /// <summary>
        /// A new empty dictionary is built on each read, so no instance is shared between callers.
        /// </summary>
        IReadOnlyDictionary<string, string> IStyledComponent.Styles => new Dictionary<string, string>();

        /// <summary>
        /// No slot name is assigned; callers get null.
        /// </summary>
        public string SlotName => null;
    }
}
