using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.Enums;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Linq;

using WorkViewClient = Meldanix.WorkView;
using WVClient = Meldanix.WorkView;
using Meldanix;
using Meldanix.Common;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    ///   Provides the ability to create, read, and manage a WorkView Button component in the Application Studio environment.
    /// </summary>
    public class WVButtonComponent
        : WVComponentBase, IConfigButtonComponent
    {
        /// <summary>
        /// Represents the type of WorkView component.
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Button;

        /// <summary>
        /// Represents the default name of a client side action after it is added to the design surface
        /// </summary>
        public static readonly String DefaultName = Strings.GetString("STR_RC_WVD_CLIENTSIDEACTION");

        /// <summary>
        /// Represents the default text of a client side action after it is added to the design surface
        /// </summary>
        public static readonly String DefaultText = Strings.GetString("STR_RC_WVD_JAVASCRIPT_CLIENT_ACTION");

        #region Overloads

        #region BindingEventArgs

        /// <summary>
        /// A class containing event names that may be raised by this class.
        /// </summary>
        public class BindingEventArgs
            : WVComponentBase.BindingEventArgs
        {
            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs Width
                = PropertyHelper.CreateEventArg<WVButtonComponent, String>(o => o.Width);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs Height
                = PropertyHelper.CreateEventArg<WVButtonComponent, String>(o => o.Height);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs BackgroundColor
                = PropertyHelper.CreateEventArg<WVButtonComponent, String>(o => o.BackgroundColor);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs TextAlignment
                = PropertyHelper.CreateEventArg<WVButtonComponent, String>(o => o.TextAlignment);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs CSSClass
                = PropertyHelper.CreateEventArg<WVButtonComponent, String>(o => o.CSSClass);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs TabIndex
                = PropertyHelper.CreateEventArg<WVButtonComponent, Int64>(o => o.TabIndex);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceType
                = PropertyHelper.CreateEventArg<WVButtonComponent, RepositoryItemType>(o => o.DataSourceType);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceID
                = PropertyHelper.CreateEventArg<WVButtonComponent, ItemID>(o => o.DataSourceID);

            /// <summary>
            /// The value of the property has changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs Label
                = PropertyHelper.CreateEventArg<WVButtonComponent, String>(o => o.Label);

        }

        #endregion //BindingEventArgs        
        #endregion //overloads

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WVButtonComponent"/> class.
        /// </summary>
        /// <param name="repository">The repository currently being used.</param>
        /// <param name="itemType">The type of item that this object represents.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData"/> that will back this repository item.</param>
        public WVButtonComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }   
  
        #endregion Constructor

        #region public properties

        /// <summary>
        /// Gets or sets viual label of this component
        /// </summary>
        [ComponentProperty("label")]
        public String Label
        {
            get
            {
                return GetComponentPropertyAsString(WorkViewClient.ComponentProperty.Label);
            }
            set
            {
                // The comparison is culture-sensitive and case-sensitive, so a label that differs
                // only in case counts as a change and raises Label.
                SetDataObjectProperty(this.Label,
                                      value, 
                                      StringComparison.CurrentCulture,
                                      v => AddOrUpdateComponentProperty(WVClient.ComponentProperty.Label, v),
                                      BindingEventArgs.Label);
            }
        }

        /// <summary>
        /// Gets or sets the repository item type of the configuration object attached to this button.
        /// </summary>
        public RepositoryItemType DataSourceType
        {
            get
            {
                // The type is stored as a long holding a ComponentDataSourceType value. It is cast
                // back to that enum and then mapped to a RepositoryItemType, so only values the
                // converter knows can round-trip.
                var dataSourceType = (ComponentDataSourceType) GetComponentPropertyAsLong(WorkViewClient.ComponentProperty.PrimaryConfigurationObjectType);
                return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType(dataSourceType);
            }
            set
            {
                // The repository type is mapped to the component's own enum before storing. Any
                // RepositoryItemType the converter cannot map cannot be stored here.
                ComponentDataSourceType converted = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
                // The stored long is compared with the converted long. Writing the same type again
                // raises no DataSourceType change event.
                SetDataObjectProperty(GetComponentPropertyAsLong(WorkViewClient.ComponentProperty.PrimaryConfigurationObjectType),
                            Convert.ToInt64(converted),
                            v => AddOrUpdateComponentProperty(WVClient.ComponentProperty.PrimaryConfigurationObjectType, v),
                            BindingEventArgs.DataSourceType);
            }
        }

        /// <summary>
        /// Gets or sets the unique ID of the configuration object attached to this button.
        /// </summary>
        public ItemID DataSourceID
        {
            get
            {
                // The stored ID is read back using the current DataSourceType. The ID and the type
                // must be kept in step, or the returned ItemID is built with the wrong type.
                return GetComponentPropertyAsItemID(WorkViewClient.ComponentProperty.PrimaryConfigurationObjectID, this.DataSourceType);
            }
            set
            {
                // The current ID is turned into its stored Int64 form so it can be compared with
                // what is held in the component properties.
                var dataSourceItemIDToken = Utility.GetItemIDAsInt64PropertyValue(DataSourceID);
                bool hasChanged = this.SetDataObjectProperty(dataSourceItemIDToken, value,
                    v => AddOrUpdateComponentProperty(WVClient.ComponentProperty.PrimaryConfigurationObjectID, v),
                    BindingEventArgs.DataSourceID);

                // The type is derived from the new ID only when the stored ID actually changed, so
                // setting the same ID again leaves the type alone. ItemID.None clears the type to
                // RepositoryItemType.None, which keeps the ID and the type from disagreeing.
                if (hasChanged)
                {
                    if (value != ItemID.None)
                        DataSourceType = value.Type;
                    else
                        DataSourceType = RepositoryItemType.None;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the WorkView button
        /// </summary>
        public String Width
        {
            get
            {
                // Width explicitly asks for an empty string when no value is set. Height,
                // BackgroundColor and TextAlignment call without that argument and keep the base
                // default.
                return GetStyleValueBase("width", returnEmptyIfNull: true);
            }
            set
            {
                // Width, height, colour and alignment live in the style collection rather than the
                // component properties. Their BindingEventArgs entries are not raised from these
                // setters.
                AddOrUpdateStyleBase("width", value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the WorkView button
        /// </summary>
        public String Height 
        { 
            get
            {
                return GetStyleValueBase("height");
            }
            set
            {
                AddOrUpdateStyleBase("height", value);                
            } 
        }

        /// <summary>
        /// Gets or sets the background color of the WorkView button
        /// </summary>
        public String BackgroundColor
        { 
            get
            {
                return GetStyleValueBase("background-color");
            }
            set
            {
                AddOrUpdateStyleBase("background-color", value);                
            } 
        }

        /// <summary>
        /// Gets or sets the text alingment of the WorkView button
        /// </summary>
        public String TextAlignment
        { 
            get
            {
                return GetStyleValueBase("text-align");
            }
            set
            {
                AddOrUpdateStyleBase("text-align", value); 
            } 
        }

        /// <summary>
        /// Gets or sets the name of the CSS class to be applied to this element.
        /// </summary>
        [ComponentProperty("class")]
        public String CSSClass
        {
            get
            {
                return GetComponentPropertyAsString(WVClient.ComponentProperty.Class);
            }
            set
            {
                var hasChanged = this.SetDataObjectProperty(this.CSSClass,
                                      value, 
                                      StringComparison.CurrentCulture,
                                      v => AddOrUpdateComponentProperty(WVClient.ComponentProperty.Class, v),
                                      BindingEventArgs.CSSClass);

                // OnCSSClassChanged runs only when the stored class really changed under the
                // current-culture comparison.
                if (hasChanged)
                {
                    OnCSSClassChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index in the tab order sequence that the end user will use to navigate through the
        /// components in the WorkView design using a keyboard.
        /// </summary>
        public long TabIndex
        {
            get
            {
                return GetComponentPropertyAsLong(WorkViewClient.ComponentProperty.TabIndex);
            }
            set
            {
                // Any long is stored. The allowed range is enforced only when the design is
                // validated.
                SetDataObjectProperty(this.TabIndex, value,
                                      v => AddOrUpdateComponentProperty(WVClient.ComponentProperty.TabIndex, v),
                                      BindingEventArgs.TabIndex);
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so the component itself is the item that
        /// owns its scripts.
        /// </summary>
        RepositoryItem IScriptEventSource.Item => this;

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the event types supported by this component.
        /// </summary>
        /// <param name="cancellation">A token to monitor for cancellation requests.</param>
        /// <returns>An IEnumerable of the supported ComponentScriptEventType values.</returns>
        public Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation = default)
        {
            // A button supports only OnClick. A new list is built on each call, so callers cannot
            // change a shared set.
            return Task.FromResult(
                (IEnumerable<ComponentScriptEventType>)new List<ComponentScriptEventType>(new ComponentScriptEventType[] {
                    ComponentScriptEventType.OnClick,
                }));
        }

        /// <summary>
        /// Create an instance of a <see cref="WVButtonComponent"/> object using an <see cref="ButtonCreationSettings"/> object.
        /// </summary>
        /// <param name="repository">The Repository that this <see cref="WVButtonComponent"/> object will belong to.</param>
        /// <param name="parentComponent">The parent component of the component being created.</param>
        /// <param name="primaryComponentID">The component ID, if this is a primary component.</param>
        /// <param name="componentGuid">The Component Unique Guid.</param>
        /// <param name="settings">The <see cref="ButtonCreationSettings"/> object containing the creation settings for the
        /// <see cref="WVButtonComponent"/> to be created.</param>
        /// <param name="cancellation">A token to monitor for cancellation requests.</param>
        /// <returns>The newly created <see cref="WVButtonComponent"/> object that represents the repository object in memory.</returns>
        public static async Task<WVButtonComponent> CreateAsync (Repository repository, 
                                                                 WVComponentBase parentComponent,
                                                                 ItemID primaryComponentID,
                                                                 Guid componentGuid,
                                                                 ButtonCreationSettings settings,
                                                                 CancellationToken cancellation = default)
        {
            // The base creation step applies the name, the guid and the initial style pairs.
            // Everything after it is set on the button that already exists.
            var button = await CreateBaseComponentAsync<WVButtonComponent> (repository,
                                                               parentComponent,
                                                               primaryComponentID,
                                                               TopLevelComponentType,
                                                               settings.Name,
                                                               componentGuid,
                                                               settings.StyleName2Values,
                                                               cancellation: cancellation).ConfigureAwait(false);
            // A null or empty class in the settings is skipped, so no class property is written
            // and no CSS class change is raised during creation.
            if (!string.IsNullOrEmpty(settings.CSSClass))
            {
                button.CSSClass = settings.CSSClass;
            }
            // Both null and ItemID.None mean "not attached". Setting DataSourceID here also fills
            // in DataSourceType through the ID setter.
            if (settings.DataSourceID != null && settings.DataSourceID != ItemID.None)
            {
                button.DataSourceID = settings.DataSourceID;
            }
            // A missing action or a Blank action adds no OnClick script. Only a real client-side
            // action gets its script stored as a ClientSideAction handler.
            if (settings.ClientSideAction != null && settings.ClientSideAction.ClientSideActionType != ClientSideActionType.Blank)
            {
                button.SetEventScript (ComponentScriptEventType.OnClick,
                                       CustomActionType.ClientSideAction,
                                       settings.ClientSideAction.Script);
            }

            // The label is always written, whatever its value. It comes from the settings
            // defaults, the attached item's display name, or the client-side action's localized
            // name.
            button.Label = settings.Label;

            return button;
        }

        /// <summary>
        /// Gets the script key from component event type
        /// </summary>
        /// <param name="scriptType">Type of the script to get the key</param>
        /// <returns>The key for the script</returns>
        public string GetScriptKey(ComponentScriptEventType scriptType)
        {
            return GetScriptKeyBase(scriptType);
        }

        /// <summary>
        /// Gets the styles for the component.
        /// </summary>
        /// <returns>List of string indicating styles</returns>       
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }        

        /// <summary>
        /// Gets the value associated to the specified styleName.
        /// </summary>
        /// <param name="styleName">The name of the style to find the value for</param>
        /// <param name="returnEmptyIfNull">Indicates if an empty string should be returned if the value is null</param>
        /// <returns>The value of the styleName, provided styleName is included. If styleName is not included then null.</returns>
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <summary>
        /// Adds or updates the specified styleName with the specified styleValue
        /// </summary>
        /// <param name="styleName">The name of the style to update</param>
        /// <param name="styleValue">The value of the style to update</param>
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        /// <summary>
        /// Removes the specified styleName
        /// </summary>
        /// <param name="styleName">The name of the style to remove</param>
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <summary>
        /// Gets the Script Events that are written out to the output WorkView XML, for this component.
        /// </summary>
        /// <param name="cancellation">A token to monitor for cancellation requests.</param>
        /// <returns>An IEnumerable of ComponentScriptEventType for the configured Events.</returns>
        public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation = default)
        {
            return GetConfiguredEventsBaseAsync(cancellation);
        }

        /// <summary>
        /// Clears the custom action or client side action event in the client
        /// side custom action property associated to this component.
        /// </summary>
        /// <param name="eventType">The type of event</param>
        /// <param name="isCustomActionRule">Indicates if the event is for custom action element or client side action element</param>
        public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule)
        {
            ClearEventBase(eventType, isCustomActionRule);
        }

        /// <summary>
        /// Gets a list of custom action types for specified ComponentScriptEventType
        /// that are written to output XML for this component.
        /// </summary>
        /// <param name="eventType">The type of event</param>
        /// <returns>A list of CustomActionType for the event type</returns>
        public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType)
        {
            return GetCustomActionTypesBase(eventType);
        }

        /// <summary>
        /// Gets the value of the custom action or client side action for the specified event type
        /// associated to this component
        /// </summary>
        /// <param name="type">The type of the event to get the value for</param>
        /// <param name="isCustomActionRule">Indicates if the event is for custom action element or client side action element</param>
        /// <returns>The value of the custom action or client side action</returns>
        public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule)
        {
            return GetEventScriptBase(type, isCustomActionRule);
        }

        /// <summary>
        /// Sets the value of the custom action or client side action for the event type
        /// to the values specified
        /// </summary>
        /// <param name="eventType">The type of event</param>
        /// <param name="handlerType">The custom action type for the event</param>
        /// <param name="value">The value of the custom action or client side action</param>
        public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
        {
            SetEventScriptBase(eventType, handlerType, value);
        }

        /// <summary>
        /// Retrieves the WorkView Class that is actively scoped to by this component.<br />
        /// This will be null if this component has nothing scoped to it.
        /// </summary>
        /// <param name="cancellation">A token to monitor for cancellation requests.</param>
        /// <returns>The WorkView Class that is actively scoped to by this component, or
        /// null if this component has nothing scoped to it.
        /// </returns>
        public async Task<WVClass > GetWVClassRulesScopeToAsync (CancellationToken cancellation = default)
        {
            // The class scope comes from the root component of the design, not from the button.
            // The root is looked up on every call.
            var rootComponent = await GetRootComponentAsync(cancellation);
            return await rootComponent.GetWVClassRulesScopeToAsync(cancellation);
        }

        #endregion

        #region Private Methods      
        /// <summary>
        ///Returns dictionary which contains style names and related displayers
        /// </summary>
        /// <returns>Dictionary of style names and displayers</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // A SortedDictionary returns the style names in key order, not in the order they are
            // added below.
            var styleName2Displayer = new SortedDictionary<string, WVStyleDisplayer>();
            styleName2Displayer["width"] = new WVStyleDisplayer.WVTextFieldStyleDisplayer();
            styleName2Displayer["height"] = new WVStyleDisplayer.WVTextFieldStyleDisplayer();
            styleName2Displayer["background-color"] = new WVStyleDisplayer.WVColorSelectorStyleDisplayer();
            // Names starting with "--" are CSS custom properties, which the button's own
            // stylesheet can read.
            styleName2Displayer["--button-background-color"] = new WVStyleDisplayer.WVColorSelectorStyleDisplayer();
            styleName2Displayer["--button-font-color"] = new WVStyleDisplayer.WVColorSelectorStyleDisplayer();
            styleName2Displayer["--button-font-size"] = new WVStyleDisplayer.WVTextFieldStyleDisplayer();
            // The Blank weight is paired with an empty display string, so choosing it shows
            // nothing. Only Blank and Bold are offered.
            styleName2Displayer["--button-font-weight"] = new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
            {
                new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Blank),string.Empty),
                new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Bold))
            });
            styleName2Displayer["--button-font-family"] = new WVStyleDisplayer.WVTextFieldStyleDisplayer();
            styleName2Displayer["--button-border-color"] = new WVStyleDisplayer.WVColorSelectorStyleDisplayer();
            styleName2Displayer["--button-border-radius"] = new WVStyleDisplayer.WVTextFieldStyleDisplayer();
            styleName2Displayer["--button-border-width"] = new WVStyleDisplayer.WVTextFieldStyleDisplayer();
            // Blank is again shown as an empty entry ahead of the concrete border styles.
            styleName2Displayer["--button-border-style"] = new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
            {
                new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Blank),string.Empty),
                new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Impact)),
                new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Groove))
            });
            return styleName2Displayer;
        }

        #region validate
        /// <summary>
        /// Validates this button component 
        /// Performs button attributes validation.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="cancellation">A token to monitor for cancellation requests.</param>
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            //Note: Always put your Validation logic into ValidateOverrideAsync so that it won't
            //be missed for objects when Validation is only called on their root.
            var overallResult = new ValidationResultImpl();

            // Validate that config value for TabIndex is within acceptable range
            if (TabIndex < -1 || TabIndex > Int16.MaxValue)
            {
                overallResult.AddIssue(new ValidationIssueImpl(ValidationCategories.WVConfigurationIssue,
                                                               Strings.GetString("STR_WVD_COMP_INVALID_TAB_INDEX",TabIndex),
                                                               ValidationIssueSeverity.Error));
            }

            // The check runs synchronously, so the result is wrapped in a completed task.
            return Task.FromResult((IValidationResult)overallResult);
        }
        #endregion
        #endregion //Private Methods

        #region ButtonCreationSettings

        /// <summary>
        /// Encapsulates all the settings that are used to create a new button.
        /// </summary>
        public class ButtonCreationSettings : IComponentCreator
        {
            /// <summary>
            /// Represents the type of WorkView component.
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Button;

            readonly Dictionary<string, string> _styleName2Values;
            readonly ItemID _dataSourceID;
            readonly ClientSideAction _clientSideAction;

            /// <summary>
            /// Gets or sets the name of the button to be created.
            /// </summary>
            public String Name { get; set; }

            /// <summary>
            /// Gets or sets the label to be used for the button created
            /// </summary>
            public String Label { get; set; }

            /// <summary>
            /// Gets or sets the CSSClass to be used for the button created.
            /// </summary>
            public String CSSClass { get; set; }

            /// <summary>
            /// Gets the ItemID of RepositoryItem object to attach to this component
            /// </summary>
            public ItemID DataSourceID => _dataSourceID;

            /// <summary>
            /// Gets a dictionary containing the style's name and value pairs 
            /// to add to this button.
            /// </summary>
            public Dictionary<string, string> StyleName2Values => _styleName2Values;

            /// <summary>
            /// Gets the ClientSideAction used to create the ButtonComponent.
            /// </summary>
            public ClientSideAction ClientSideAction => _clientSideAction;
         
            /// <summary>
            /// Every settings object starts with an empty style dictionary and the localized
            /// default name and label. Callers may add to the dictionary, but they cannot replace
            /// it.
            /// </summary>
            private ButtonCreationSettings()
            {
                this._styleName2Values = new Dictionary<string, string> ();
                Name = WVButtonComponent.DefaultName;
                Label = WVButtonComponent.DefaultText;
            }

            /// <summary>
            /// The data source ID is fixed when the object is built and is exposed read-only.
            /// </summary>
            private ButtonCreationSettings(ItemID dataSourceItemID) : this()
            {
                _dataSourceID = dataSourceItemID;
            }

            private ButtonCreationSettings(ClientSideAction clientSideAction) : this()
            {
                _clientSideAction = clientSideAction;
                // A Blank action keeps the default label. Any other action uses the action's
                // localized name as the label.
                if(clientSideAction.ClientSideActionType != ClientSideActionType.Blank)
                {
                    Label = this.ClientSideAction.LocalizedClientSideActionName;
                }
            }

            /// <summary>
            /// Gets a default settings object for creating a <see cref="WVButtonComponent"/> object.
            /// </summary>
            /// <returns>A <see cref="ButtonCreationSettings"/> object for a default button.</returns>
            public static Task<ButtonCreationSettings> GetDefaultCreationSettingsAsync()
            {
                return Task.FromResult(new ButtonCreationSettings());
            }

            /// <summary>
            /// Gets a settings object for creating a <see cref="WVButtonComponent"/> object that is to be attached to the provided <see cref="RepositoryItem"/>.
            /// </summary>
            /// <returns>A <see cref="ButtonCreationSettings"/> object for a button attached to the given <see cref="RepositoryItem"/>.</returns>
            public static async Task<ButtonCreationSettings> GetDefaultCreationSettingsAsync(RepositoryItem dataSourceItem)
            {
                // A null item is rejected before its ID or names are read.
                Guard.VerifyArgumentNotNull(dataSourceItem);
                var buttonSettings = new ButtonCreationSettings(dataSourceItem.ID);
                // The item's name and display name replace the defaults set by the parameterless
                // constructor.
                buttonSettings.Name = await dataSourceItem.GetNameAsync();
                buttonSettings.Label = await dataSourceItem.GetDisplayNameAsync();
                return buttonSettings;
            }

            /// <summary>
            /// Gets a settings object for creating a <see cref="WVButtonComponent"/> object that is attached to the provided ClientSideAction.
            /// </summary>
            /// <returns>A <see cref="ButtonCreationSettings"/> object for a button attached to the given ClientSideAction.</returns>
            public static async Task<ButtonCreationSettings> GetDefaultCreationSettingsAsync(ClientSideAction clientSideAction)
            {
                // A null action is rejected here, before the constructor reads its
                // ClientSideActionType.
                Guard.VerifyArgumentNotNull(clientSideAction);
                return new ButtonCreationSettings(clientSideAction);
            }

            /// <summary>
            /// Create an instance of a <see cref="WVButtonComponent"/> object using this settings object.
            /// </summary>
            /// <param name="repository">The <see cref="Repository"/> that this <see cref="WVButtonComponent"/> object will belong to.</param>
            /// <param name="parentComponent">The parent component of the component being created.</param>
            /// <param name="primaryComponentID">If this is a primary component, the component ID.</param>
            /// <param name="componentGuid">The Component Unique Guid.</param>
            /// <param name="cancellation">A token to monitor for cancellation requests.</param>
            /// <returns>The newly created <see cref="WVButtonComponent"/> object that represents the repository object in memory.</returns>
            public Task<WVButtonComponent> CreateButtonComponentAsync(Repository repository,
                                                                      WVComponentBase parentComponent,
                                                                      ItemID primaryComponentID,
                                                                      Guid componentGuid,
                                                                      CancellationToken cancellation = default)
            {
                // This settings object itself is passed as the creation settings.
                return CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
            }

            #region IComponentCreator

            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository,
                                                                               WVComponentBase parentComponent,
                                                                               ItemID primaryComponentID,
                                                                               Guid componentGuid,
                                                                               CancellationToken cancellation)
            {
                // This is the explicit interface path. It awaits the typed creation and returns
                // the result as the base component type.
                return await CreateButtonComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
            }
            #endregion //IComponentCreator
        }
        #endregion // ButtonCreationSettings
    }
}
