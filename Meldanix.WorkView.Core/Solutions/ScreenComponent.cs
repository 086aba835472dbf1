/*
 * Wraps a stored screen component and exposes it as a screen, templated and styled component,
 * reading values from the component's properties on each access rather than caching them. Most
 * display and permission switches are single bits in either the Flags or the PermissionsFlags
 * property, and the Show members and AllowGeneratePrint invert a Hide or Disable bit. Whether the
 * screen is the default one for its data source decides both its template and where AllowUpload
 * comes from; a non-default screen asks the component service for the default screen. The Flags
 * property folds these values back into one ScreenFlags value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    internal class ScreenComponent : IScreen, ITemplatedComponent, IStyledComponent
    {
        private readonly IV3Component _component;
        private readonly IComponentServicePrivate _componentService;
        private readonly CoreAbstractions.Meldanix.Core.ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

        internal ScreenComponent(IV3Component component, 
            IComponentServicePrivate componentService, 
            CoreAbstractions.Meldanix.Core.ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider)
        {
            _component = component;
            _componentService = componentService;
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }

        /// <summary>
        /// Read from the ComponentId property, so it can differ from IComponent.ComponentID, which
        /// returns the wrapped component's own ID.
        /// </summary>
        public long ID => _component.GetPropertyValueAsLong(ComponentProperty.ComponentId);

        long IComponent.ComponentID => _component.ID;

        ComponentType IComponent.ComponentType => _component.ComponentType;

        long? IComponent.ParentID => null;

        string IComponent.Name => _component.Name;

        long IComponent.Sequence => _component.Sequence;

        /// <summary>
        /// Guid.Parse throws when the Guid property is null or not a valid GUID string, since
        /// nothing here checks it first.
        /// </summary>
        Guid IComponent.ComponentUUID => Guid.Parse(_component.GetPropertyValueAsString(ComponentProperty.Guid));

        public Guid ContentTemplateUUID
        {
            get
            {
                // Default screens have no content template (HasTemplate is false), so they return
                // default(Guid) without reading the property or logging.
                if (IsDefault)
                {
                    return default(Guid);
                }

                string templateUUID = _component.GetPropertyValueAsString(ComponentProperty.ContentTemplate);
                // An empty template property is logged and mapped to
                // GuidConstants.DefaultErrorGuid instead of throwing; a non-empty value that is
                // not a valid GUID still throws from Guid.Parse below.
                if (StringUtils.IsNullOrEmpty(templateUUID))
                {
                    ErrorViewerWriter.WriteMessage($"Missing template identified for screen {_component.Name} ({ID})");
                    return GuidConstants.DefaultErrorGuid;
                }

                return Guid.Parse(templateUUID);
            }
        }

        string IScreen.DisplayName => _component.GetPropertyValueAsString(ComponentProperty.
            DisplayName);

        string IScreen.DisplayNameLocalized
        {
            get
            {
                // The translation is looked up by data source name, the Component item type and
                // the wrapped component's own ID, not by the ID property; with no entry the
                // untranslated DisplayName is returned.
                ILocalizedConfigItem localizedConfigItem
                    = _localizedConfigItemProvider.GetLocalizedExtraInfo(_component.DataSourceName, ConfigurationItemType.Component, _component.ID);
                if (localizedConfigItem != null)
                {
                    return localizedConfigItem.TranslatedValue;
                }

                return ((IScreen)this).DisplayName;
            }
        }

        public string HelpText => _component.GetHelpTextPropertyResolved();

        public string HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();

        /// <summary>
        /// The stored number is cast straight to the enum, so a value with no matching member
        /// passes through unchanged.
        /// </summary>
        EditorVersion ITemplatedComponent.EditorVersion =>
            (EditorVersion)_component.GetPropertyValueAsLong(ComponentProperty.EditorVersion);

        public ComponentScreenBehaviors Behaviors
            => (ComponentScreenBehaviors)_component.GetPropertyValueAsLong(ComponentProperty.Behaviors);

        ComponentDataSourceType IDataSourceContainer.DataSourceType =>
            (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);

        long IDataSourceContainer.DataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);

        /// <summary>
        /// Like the other flag properties, each access re-reads the Flags property and tests one
        /// bit.
        /// </summary>
        public bool IsShowCreationInformation =>
            FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.IsShowCreationInformation);

        public bool IsShowRealNameVsUserName =>
            FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.IsShowRealNameVsUserName);

        public bool IsShowDocumentCount =>
            FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.IsShowDocumentCount);

        public bool AllowUpload
        {
            get
            {
                // A default screen reads its own AllowUpload permission bit.
                if (IsDefault)
                {
                    return FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.PermissionsFlags), ComponentPermissionFlags.AllowUpload);
                }

                // A non-default screen takes upload permission from the default screen found for
                // the same data source name and DataSourceID, so the AllowUpload bit on this
                // screen is not consulted.
                IScreen defaultScreen = _componentService.GetDefaultScreenByClassID(_component.DataSourceName, ((IDataSourceContainer)this).DataSourceID);
                return defaultScreen.AllowUpload;
            }
        }

        public bool AllowGenerateEmail =>
            FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.PermissionsFlags),
                ComponentPermissionFlags.AllowGenerateEmail);

        public bool AllowGenerateHyperLink =>
            FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.PermissionsFlags),
                ComponentPermissionFlags.AllowGenerateHyperLink);

        /// <summary>
        /// Inverted: print is allowed unless the DisableScreenPrint bit is set, so a
        /// PermissionsFlags value of zero allows print but denies email and hyperlink.
        /// </summary>
        public bool AllowGeneratePrint =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.PermissionsFlags),
                ComponentPermissionFlags.DisableScreenPrint);

        /// <summary>
        /// Each Show property is the inverse of its Hide bit in the Flags property, so a screen
        /// with no UI flags set shows every option and button.
        /// </summary>
        public bool ShowNotificationOptions =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.HideNotificationOptions);

        public bool ShowDocumentsButton =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.HideDocumentButton);

        public bool ShowFormsButton =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.HideFormsButton);

        public bool ShowComposeButton =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.HideComposeButton);

        public bool ShowDiscussionOptions =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.HideDiscussionOptions);

        public bool ShowRibbon =>
            !FlagUtility.IsFlagSet(_component.GetPropertyValueAsLong(ComponentProperty.Flags),
                ComponentUIFlags.HideRibbon);

        /// <summary>
        /// Behaviors is a bit set; the screen counts as default whenever the Default bit is among
        /// them, whatever other behaviors are set.
        /// </summary>
        public bool IsDefault => FlagUtility.IsFlagSet(Behaviors, ComponentScreenBehaviors.Default);

        public bool HasTemplate => !IsDefault;

        string IStyledComponent.CSSClass => _component.GetPropertyValueAsString(ComponentProperty.CSSClass);

        /// <summary>
        /// Null when the component has no styles; two styles with the same Name make ToDictionary
        /// throw ArgumentException.
        /// </summary>
        IReadOnlyDictionary<string, string> IStyledComponent.Styles => _component.Styles?.ToDictionary(o => o.Name, o => o.Value);

        public string SlotName => null;

        /// <summary>
        /// Rebuilds the flags on every call. HideCreationInformation is set from the negated
        /// property, and AllowUpload is set when upload is permitted. ShowRibbon is not included.
        /// </summary>
        public ScreenFlags Flags
        {
            get
            {
                // Starts from zero and each SetFlag sets or clears one bit, with Hide bits taking
                // the negated Show values: if the Flags property has HideFormsButton set,
                // ShowFormsButton is false and HideFormsButton is set again here. Reading
                // AllowUpload may call the component service for a non-default screen.
                long flags = 0;
                FlagUtility.SetFlag(ref flags, ScreenFlags.HideCreationInformation, !IsShowCreationInformation);
                FlagUtility.SetFlag(ref flags, ScreenFlags.ShowRealNameVsUserName, IsShowRealNameVsUserName);
                FlagUtility.SetFlag(ref flags, ScreenFlags.ShowDocumentCount, IsShowDocumentCount);
                FlagUtility.SetFlag(ref flags, ScreenFlags.AllowUpload, AllowUpload);
                FlagUtility.SetFlag(ref flags, ScreenFlags.AllowEmail, AllowGenerateEmail);
                FlagUtility.SetFlag(ref flags, ScreenFlags.AllowHyperLink, AllowGenerateHyperLink);
                FlagUtility.SetFlag(ref flags, ScreenFlags.AllowPrint, AllowGeneratePrint);
                FlagUtility.SetFlag(ref flags, ScreenFlags.HideNotificationOptions, !ShowNotificationOptions);
                FlagUtility.SetFlag(ref flags, ScreenFlags.HideDocumentsButton, !ShowDocumentsButton);
                FlagUtility.SetFlag(ref flags, ScreenFlags.HideFormsButton, !ShowFormsButton);
                FlagUtility.SetFlag(ref flags, ScreenFlags.HideComposeButton, !ShowComposeButton);
                FlagUtility.SetFlag(ref flags, ScreenFlags.HideDiscussionOptions, !ShowDiscussionOptions);
                return (ScreenFlags)flags;
            }
        }

        /// <summary>
        /// Screens report no referenced configuration data for security checks.
        /// </summary>
        public IEnumerable<(ComponentDataSourceType Type, long Id)> GetReferencedConfigDataForSecurity() => Enumerable.Empty<(ComponentDataSourceType Type, long Id)>();
    }
}
