/*
 * Stores a Template component in the configuration repository: a data source, a set of behavior
 * flags, a CSS class, named styles and script event hooks. New templates come from CreateAsync,
 * reached directly, through TemplateCreationSettings or through its IComponentCreator entry. It
 * sets the data source type, then the data source ID, then the behaviors, each through a private
 * setter that passes old value, new value, a writer lambda and the matching BindingEventArgs entry
 * to SetDataObjectProperty. Copying builds a fresh template the same way in the target repository,
 * then runs the shared copy tasks and copies the basic properties. Views and screens point at a
 * template by Guid, so the lookup and dirty-marking methods scan every WorkView component for this
 * Guid. Style editing relies on the sorted map of CSS names to editor kinds that
 * GetStyleName2StyleDisplayer builds on each call.
 */
namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.WorkView;
    using Meldanix.Common.Core.WorkView.Attributes;
    using Meldanix.Configuration.Repository.Items.Helpers;
    using Meldanix.Configuration.Repository.Items.Interfaces;
    using Meldanix.Localization;
    using Meldanix.WorkView;
    using Utility = Meldanix.Configuration.Repository.Utility;

    /// <summary>
    /// Represents a WorkView Template component.
    /// </summary>
    public class WVTemplateComponent : WVComponentBase, IConfigTemplateComponent, ICSSClass, IDesignStyleable,
                                       IScriptEventSource
    {
        /// <summary>
        /// The type of the top level component.
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Template;

        /// <summary>
        /// Initializes a new instance of the <see cref="WVTemplateComponent"/> class.
        /// </summary>
        /// <param name="repository">The repository this component will belong to.</param>
        /// <param name="itemType">The rep item type.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData"/> defining the component.</param>
        public WVTemplateComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Data Source Type of this component.
        /// </summary>
        public ComponentDataSourceType DataSourceType
        {
            // The value is stored as a long under DataSource_Type and cast straight to the enum. A
            // stored number with no matching member comes back as an unnamed enum value; the cast
            // itself never fails.
            get => (ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.DataSource_Type);
            // Private, and within this class only CreateAsync assigns it. It must be set before
            // DataSourceID, whose getter reads this property to decide which item type the stored
            // number belongs to.
            private set
            {
                // The current value comes from the getter and is passed as a long with the new
                // one. Storage happens only inside the lambda, which writes under DataSource_Type.
                // The DataSourceType entry of the nested BindingEventArgs class names the property
                // for change notification.
                SetDataObjectProperty((long)DataSourceType, (long)value,
                                      v => AddOrUpdateComponentProperty(ComponentProperty.DataSource_Type, v),
                                      BindingEventArgs.DataSourceType);
            }
        }

        /// <summary>
        /// Gets or sets the Data Source ID of this component.
        /// </summary>
        ///
        /// <exception cref="WorkViewPropertyInvalidException">
        /// The DataSourceID value does not correspond to an existing configuration repository item of the DataSourceType.
        /// </exception>
        public ItemID DataSourceID
        {
            get
            {
                // The raw ID is kept as a long, and on its own it carries no repository item type.
                long dataID = GetComponentPropertyAsLong(ComponentProperty.DataSource_ID);
                // DataSourceType is first mapped to a RepositoryItemType, and that type is paired
                // with the stored number to build the ItemID. The result therefore changes when
                // the type changes, even if the number stays the same. For any template made by
                // CreateAsync the type is Class.
                return GetDataObjectPropertyAsItemID(
                    Common.Core.WorkView.ComponentDataSourceTypeToRepositoryItemTypeConverter
                          .ConvertToRepositoryItemType(DataSourceType),
                    dataID);
            }

            // Private, and assigned only in CreateAsync, after DataSourceType. The old value
            // handed to the helper comes from the getter above, so it resolves against the type
            // that was just set.
            private set
            {
                // The old and new ItemIDs both go through the same Int64 conversion before they
                // reach the helper, so only a number is persisted. The item type is rebuilt from
                // DataSourceType each time the getter runs.
                SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DataSourceID),
                                      Utility.GetItemIDAsInt64PropertyValue(value),
                                      v => AddOrUpdateComponentProperty(ComponentProperty.DataSource_ID, v),
                                      BindingEventArgs.DataSourceID);
            }
        }

        /// <summary>
        /// Gets or sets the background color of this component.
        /// </summary>
        public string BackgroundColor
        {
            // Reads the same background-color entry that the style map offers as a color selector,
            // so this property and the style editor share one stored value. The true argument is
            // the returnEmptyIfNull flag that GetStyleValue also forwards to this base call.
            get => GetStyleValueBase("background-color", true);
            // Writes through the base style store rather than a component property. The extra true
            // argument sets this path apart from AddOrUpdateStyle, which calls the same base
            // method with only a name and a value.
            set => AddOrUpdateStyleBase("background-color", value, true);
        }

        /// <summary>
        /// Gets or sets the Template Behaviors of this component.
        /// </summary>
        public ComponentTemplateBehaviors Behaviors
        {
            // The behaviors are a flag set stored as a long, and the cast keeps every bit.
            // Combinations such as an alignment flag plus other behaviors therefore come back
            // intact.
            get => (ComponentTemplateBehaviors)GetComponentPropertyAsLong(ComponentProperty.Behaviors);
            // Private; assigned by CreateAsync and by SetContentAlignment, which rebuilds the
            // whole flag value before it assigns it.
            private set
            {
                // Convert.ToInt64 turns each enum value into its numeric flags, so the long that
                // is stored is the same number the getter casts back.
                SetDataObjectProperty(Convert.ToInt64(Behaviors),
                                      Convert.ToInt64(value),
                                      v => AddOrUpdateComponentProperty(ComponentProperty.Behaviors, v),
                                      BindingEventArgs.Behaviors);
            }
        }

        /// <summary>
        /// Gets the <see cref="ComponentTemplateBehaviors"/> value.
        /// </summary>
        [ComponentProperty("behaviors")]
        [SuppressMessage("Usage", "CA1721:Property names should not match get methods", Justification = "Property value used for writing template.")]
        public long TemplateBehaviors => (int)Behaviors;

        /// <summary>
        /// Gets or sets the CSS Class of this component.
        /// </summary>
        [ComponentProperty("class")]
        public string CSSClass
        {
            // Read from the CSS_Class component property; the ComponentProperty attribute on this
            // member exposes it under the name class. Both true arguments are passed through to
            // the string reader unchanged.
            get => GetComponentPropertyAsString(ComponentProperty.CSS_Class, true, true);
            set
            {
                // Uses the string overload of SetDataObjectProperty with a CurrentCulture
                // comparison, and its bool result decides whether the extra change hook runs.
                if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture,
                                          v => AddOrUpdateComponentProperty(ComponentProperty.CSS_Class, v),
                                          BindingEventArgs.CSSClass))
                {
                    // Runs only when the call above returns true; a false result skips this hook,
                    // and the property setter raises nothing further itself.
                    OnCSSClassChanged();
                }
            }
        }

        #endregion

        #region IScriptEventSource properties
        /// <inheritdoc cref="IScriptEventSource.Item"/>
        RepositoryItem IScriptEventSource.Item => this;
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new WorkView Template component.
        /// </summary>
        /// <param name="repository">The repository to create this component for.</param>
        /// <param name="componentGuid">The guid of the component to create.</param>
        /// <param name="settings">The settings used to define this component's initial state.</param>
        /// <param name="cancellation">Optional cancellation token.</param>
        /// <returns>The new top level Template component object.</returns>
        public static async Task<WVTemplateComponent> CreateAsync(
            Repository repository,
            Guid componentGuid,
            TemplateCreationSettings settings,
            CancellationToken cancellation = default)
        {
            // The base factory creates the component with no parent and no primary component, the
            // Template type, the name from settings and the given Guid. Because of
            // ConfigureAwait(false), the property assignments below may run off the caller's
            // context.
            WVTemplateComponent newComponent = await CreateBaseComponentAsync<WVTemplateComponent>(
                                                   repository, null, null, TopLevelComponentType,
                                                   settings.Name, componentGuid,
                                                   cancellation: cancellation).ConfigureAwait(false);
            // The type must be set first. The DataSourceID setter reads the current DataSourceID,
            // and that getter converts through DataSourceType, so setting the ID first would
            // resolve it against whatever type the new component started with.
            newComponent.DataSourceType = ComponentDataSourceType.Class;
            // The class ID from settings becomes the data source. Copies made by CopyInternalAsync
            // pass the source template's stored ID here.
            newComponent.DataSourceID = settings.ClassID;
            // Every new template starts with the contained alignment flag alone.
            // SetContentAlignment can later replace it with the left or right flag.
            newComponent.Behaviors = ComponentTemplateBehaviors.ContainedContainer;
            return newComponent;
        }

        /// <summary>
        /// Gets the Components pointing to this Template
        /// </summary>
        /// <returns>A list of Components with the same Template as this WorkView Template component.</returns>
        public async Task<List<WVComponentBase>> GetComponentsPointingToThisTemplateAsync()
        {
            // Matches are gathered in a new list, so an empty result means that no view or screen
            // refers to this template.
            List<WVComponentBase> components = new List<WVComponentBase>();
            // Loads every item of type iWVComponent, so the cost grows with the size of the whole
            // repository, not with the number of components that use this template.
            RepositoryItemList<WVComponentBase> wvComponents = await this.Repository
                     .GetAllItemsAsync<WVComponentBase>(RepositoryItemType.iWVComponent);
            // Each loaded component is tested against both the view type and the screen type, one
            // after the other.
            foreach (WVComponentBase wvComponent in wvComponents)
            {
                // A view matches when its TemplateGuid is set and equals this component's Guid;
                // views with no template are skipped.
                if (wvComponent is WVViewComponent viewComp &&
                    viewComp.TemplateGuid.HasValue && viewComp.TemplateGuid == Guid)
                {
                    components.Add(viewComp);
                }

                // The same rule applied to screens, checked independently of the view test above.
                if (wvComponent is WVScreenComponent screenComp &&
                    screenComp.TemplateGuid.HasValue && screenComp.TemplateGuid == Guid)
                {
                    components.Add(screenComp);
                }
            }

            return components;
        }

        /// <inheritdoc />
        public override Task<MessageBoxErrorInfo> GetDirectDeleteErrorAsync()
        {
            // Direct deletion is always refused. No state is inspected; the method returns the
            // localized message found under the key STR_WVD_CANNOT_DEL_TEMPLATE.
            return Task.FromResult(new MessageBoxErrorInfo(Strings.GetString("STR_WVD_CANNOT_DEL_TEMPLATE")));
        }

        /// <inheritdoc />
        public override Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation = default)
        {
            // The scope list holds exactly one entry, the data source ID.
            // GetWVClassRulesScopeToAsync looks in this list for an entry whose type is WVClass.
            return Task.FromResult(new ScopedToIdList { DataSourceID });
        }

        /// <inheritdoc />
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            // The public style members forward to the base style store with the same arguments and
            // add no logic of their own.
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        /// <inheritdoc />
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <inheritdoc />
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            // Unlike the BackgroundColor getter, this lets the caller choose the returnEmptyIfNull
            // flag; it defaults to true.
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <inheritdoc />
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <summary>
        /// Sets the appropriate template behaviors flags for the specified content alignment.
        /// </summary>
        /// <param name="contentAlignmentValue">
        /// The new content alignment value for the template (left, contained, or right).
        /// </param>
        public void SetContentAlignment(ComponentTemplateBehaviors contentAlignmentValue)
        {
            // The current flags are copied into a local long so the helper calls below can change
            // them by reference without going through the property each time.
            long behaviorsValue = (int)Behaviors;
            // The three alignment flags are cleared first, whatever state they are in, so no
            // earlier alignment survives into the result.
            FlagUtility.SetFlag(ref behaviorsValue, ComponentTemplateBehaviors.LeftContainer, false);
            FlagUtility.SetFlag(ref behaviorsValue, ComponentTemplateBehaviors.ContainedContainer, false);
            FlagUtility.SetFlag(ref behaviorsValue, ComponentTemplateBehaviors.RightContainer, false);
            // The requested flag is set last. If it were set before the clears and were one of the
            // three alignment flags, it would be cleared again. Example: the flags hold
            // ContainedContainer plus one other behavior, and RightContainer is passed in; the
            // result is RightContainer plus that other behavior.
            FlagUtility.SetFlag(ref behaviorsValue, contentAlignmentValue, true);
            // One assignment sends a single change through the private setter, instead of one
            // change per flag.
            Behaviors = (ComponentTemplateBehaviors)behaviorsValue;
        }

        /// <summary>
        /// Creates a copy of the passed in component and then creates a copy of all the assigned components.
        /// </summary>
        /// <param name="repository">The repository this component will belong to.</param>
        /// <param name="parentComponent">The parent component for this component or null.</param>
        /// <param name="primaryComponent">
        /// The primary component that this composite copy is part of. Passing null will cause this to be
        /// treated as the primary component.
        /// </param>
        /// <param name="copyContext">The context of the copy procedure.</param>
        /// <returns>
        /// A copy of this WorkView Component and a copy of all its assigned components. The
        /// component copies will be created using the passed in configuration repository.
        /// </returns>
        /// <seealso cref="WVComponentBase.CopyBasicProperties"/>
        protected override async Task<WVComponentBase> CopyInternalAsync(
            Repository repository,
            WVComponentBase parentComponent,
            WVComponentBase primaryComponent,
            WVCopyContext copyContext)
        {
            // Loads the items related to this component before its name and data source are read
            // below.
            await Repository.EnsureRelatedOnDemandRepositoryItemRetrievedAsync(ID);
            // The copy keeps the source's name unchanged.
            string newName = await GetNameAsync().ConfigureAwait(false);
            // The source's own DataSourceType decides which item type the stored data source
            // number is read as.
            RepositoryItemType dataSrcRepType
                = Common.Core.WorkView.ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType(
                    DataSourceType);
            // The ID is read straight from the stored property instead of through DataSourceID,
            // and it becomes ClassID. CreateAsync then sets the new template's type to Class
            // whatever the source's type was.
            TemplateCreationSettings settings = new TemplateCreationSettings(
                newName, GetComponentPropertyAsItemID(ComponentProperty.DataSource_ID, dataSrcRepType));
            // A new Guid is generated, so the copy never shares its identity with the source. It
            // is created in the repository passed in, which may differ from this one.
            WVTemplateComponent newTemplate = await CreateAsync(repository, Guid.NewGuid(), settings);
            // The new template fills all three component arguments of the shared copy tasks,
            // together with the copy context and the target repository.
            await ExecuteCommonCopyTasks(repository, newTemplate, newTemplate, copyContext, newTemplate);
            // Basic properties from this source are applied last, after creation and after the
            // shared copy tasks.
            newTemplate.CopyBasicProperties(this);
            return newTemplate;
        }
        #endregion

        #region Interface Impl

        #region IScriptEventSource
        /// <inheritdoc />
        public string GetScriptKey(ComponentScriptEventType scriptType) => GetScriptKeyBase(scriptType);

        /// <inheritdoc cref="IScriptEventSource.GetWVClassRulesScopeToAsync(CancellationToken)"/>
        public async Task<WVClass> GetWVClassRulesScopeToAsync(CancellationToken cancellation = default)
        {
            // Takes the first WVClass-typed entry of the scope list. With the single-entry list
            // from GetScopedToAsync, that entry is the data source, when its type maps to WVClass.
            var classScope =
                (await GetScopedToAsync())
                .FirstOrDefault(x => x.Type == RepositoryItemType.WVClass);
            // The class is then fetched by the database ID of that scope entry, through the
            // try-get lookup.
            return await Repository
                .TryGetRepositoryItemAsync<WVClass>(RepositoryItemType.WVClass, classScope.DatabaseID);
        }

        /// <inheritdoc />
        public Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation)
        {
            // Exactly three script events are offered, and a new list is built on every call.
            List<ComponentScriptEventType> supportedEvents = new List<ComponentScriptEventType>()
            {
                ComponentScriptEventType.InitCustomActions,
                ComponentScriptEventType.PreTransformation,
                ComponentScriptEventType.PostRendering,
            };
            // Returned as a completed task, since nothing here awaits.
            return Task.FromResult<IEnumerable<ComponentScriptEventType>>(supportedEvents);
        }

        /// <inheritdoc />
        public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation)
        {
            // The configured events come from the base implementation, unlike the supported list,
            // which is fixed above.
            return GetConfiguredEventsBaseAsync(cancellation);
        }

        /// <inheritdoc />
        public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule)
        {
            // This member and the remaining script members pass their arguments unchanged to the
            // base implementation.
            ClearEventBase(eventType, isCustomActionRule);
        }

        /// <inheritdoc />
        public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType)
        {
            return GetCustomActionTypesBase(eventType);
        }

        /// <inheritdoc />
        public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule)
        {
            return GetEventScriptBase(type, isCustomActionRule);
        }

        /// <inheritdoc />
        public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
        {
            SetEventScriptBase(eventType, handlerType, value);
        }

        #endregion

        /// <summary>
        /// Marks all components that use this template as modified.
        /// </summary>
        /// <param name="cancellation">Optional cancellation token.</param>
        /// <returns>A task representing the operation.</returns>
        internal async Task MarkAllTemplatesComponentsDirtyAsync(CancellationToken cancellation = default)
        {
            // Reuses the Guid scan, so every view and screen that points at this template is
            // visited.
            IEnumerable<WVComponentBase> components = await GetComponentsPointingToThisTemplateAsync();
            foreach (WVComponentBase c in components)
            {
                // Each component is notified in turn and awaited before the next, with
                // ChangeType.Unknown and the label Template. An exception from one call ends the
                // loop and leaves the later components unmarked.
                await c.OnModifiedAsync(RepositoryItem.ChangeType.Unknown, "Template", cancellation);
            }
        }

        #endregion

        #region Overrides
        /// <inheritdoc />
        protected override async Task<IEnumerable<T>> GetParentsCoreAsync<T>(
            CancellationToken cancellation, params RepositoryItemType[] itemTypes)
        {
            // The only parent looked up is the data source item, fetched as type T by its ItemID
            // with the caller's cancellation token.
            var ds = await Repository.TryGetRepositoryItemAsync<T>(DataSourceID, cancellation);
            // The single lookup result is turned into a sequence for the caller.
            return ds.AsEnumerable();
        }

        /// <inheritdoc />
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // A new SortedDictionary is built on each call, so keys come back in sorted string
            // order, not in the order written here. A repeated key in this initializer would make
            // Add throw when the method runs. Three editor kinds are used: color selectors for
            // colors, text fields for free-form values, and comboboxes with fixed choices for font
            // weight and border style. In each combobox the Unset choice is given an empty string
            // as its second argument.
            return new SortedDictionary<string, WVStyleDisplayer>
            {
                { "background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--view-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--view-background-image", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--view-background-position", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--view-background-repeat", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--view-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--view-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--view-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--base-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--button-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--button-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--button-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--button-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--button-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--button-border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--button-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--button-border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--button-border-style",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Inset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Outset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        })
                },
                { "--card-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--card-background-image", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-background-position", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-background-repeat", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-label-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--card-label-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--card-label-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--data-presenter-header-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                {
                    "--data-presenter-header-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--data-presenter-header-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--data-presenter-header-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--data-presenter-header-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--field-border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--field-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--field-border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--field-border-style",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Inset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Outset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        })
                },
                { "--field-label-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--field-label-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                {
                    "--field-label-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--field-label-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--header-container-content-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--header-container-header-background-image", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--header-container-header-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--header-container-header-background-repeat", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--header-container-header-background-position", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--header-container-border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--header-container-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--header-container-border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--header-container-border-style",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Inset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Outset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        })
                },
                { "--hyperlink-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--hyperlink-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                {
                    "--hyperlink-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--hyperlink-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--hyperlink-visited-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--label-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--label-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                {
                    "--label-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--label-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--section-container-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--section-container-border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--section-container-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--section-container-border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                {
                    "--section-container-border-style",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Inset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Outset)),
                            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        })
                },
                { "--section-container-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--snippet-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--snippet-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                {
                    "--snippet-font-weight",
                    new WVStyleDisplayer.WVComboboxStyleDisplayer(
                        new List<NameDisplayObjectPair>()
                        {
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
                            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Lighter))
                        })
                },
                { "--snippet-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() }
            };
        }
        #endregion

        #region TemplateCreationSettings Nested Class

        /// <summary>
        /// Defines creation settings for a <see cref="WVTemplateComponent"/>.
        /// </summary>
        public class TemplateCreationSettings : IComponentCreator
        {
            /// <summary>
            /// The top level component type for this class.
            /// </summary>
            public static readonly ComponentType TopLevelComponent = WVTemplateComponent.TopLevelComponentType;

            /// <summary>
            /// Gets or sets the name of the <see cref="WVTemplateComponent"/>.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the class this <see cref="WVTemplateComponent"/> will use for its bindings.
            /// </summary>
            public ItemID ClassID { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="TemplateCreationSettings"/> class.
            /// </summary>
            /// <param name="name">The name of the new <see cref="WVTemplateComponent"/>.</param>
            /// <param name="classID">The ID of the class the new template will use for bindings.</param>
            internal TemplateCreationSettings(string name, ItemID classID)
            {
                // The name is stored as given, with no check for null or empty.
                Name = name;
                // The class ID is stored as given; nothing here checks that it names an existing
                // class.
                ClassID = classID;
            }

            /// <summary>
            /// Gets the default creation settings for this component.
            /// </summary>
            /// <param name="name">The name of the new top level component.</param>
            /// <param name="wvClass">The data source class to use for the template bindings.</param>
            /// <returns>The component creation settings to use.</returns>
            public static Task<TemplateCreationSettings> GetDefaultCreationSettingsAsync(
                string name, WVClass wvClass)
            {
                // Only the class's ID is kept from the WVClass. A completed task is returned, so
                // the async signature holds without any awaiting.
                return Task.FromResult(new TemplateCreationSettings(name, wvClass.ID));
            }

            /// <summary>
            /// Creates a new <see cref="WVTemplateComponent"/> with the specified settings.
            /// </summary>
            /// <param name="repository">The repository to create this component for.</param>
            /// <param name="componentGuid">The guid of the component.</param>
            /// <param name="cancellation">Optional cancellation token.</param>
            /// <returns>The created instance.</returns>
            public Task<WVTemplateComponent> CreateTemplateComponentAsync(Repository repository, Guid componentGuid, CancellationToken cancellation = default)
            {
                // Passes this settings object itself, so the Name and ClassID it holds at call
                // time decide the new template.
                return CreateAsync(repository, componentGuid, this, cancellation);
            }

            /// <inheritdoc />
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation)
            {
                // Connects the creator interface to CreateTemplateComponentAsync, passing on the
                // repository, the Guid and the cancellation token.
                return await CreateTemplateComponentAsync(repository, componentGuid, cancellation).ConfigureAwait(false);
            }
        }
        #endregion

        #region WVTemplateComponent Binding Event Arguments Nested Class

        /// <summary>
        /// Provides static access to <see cref="PropertyChangedEventArgs"/> for components.
        /// </summary>
        public class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            #region Properties

            /// <summary>
            /// Gets the event args for <see cref="WVTemplateComponent.DataSourceType"/>.
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceType =
                PropertyHelper.CreateEventArg<WVTemplateComponent, ComponentDataSourceType>(o => o.DataSourceType);

            /// <summary>
            /// Gets the event args for <see cref="WVTemplateComponent.DataSourceID"/>.
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceID =
                PropertyHelper.CreateEventArg<WVTemplateComponent, ItemID>(o => o.DataSourceID);

            /// <summary>
            /// Gets the event args for <see cref="WVTemplateComponent.Behaviors"/>.
            /// </summary>
            public static readonly PropertyChangedEventArgs Behaviors =
                PropertyHelper.CreateEventArg<WVTemplateComponent, ComponentTemplateBehaviors>(o => o.Behaviors);

            /// <summary>
            /// Gets the event args for <see cref="WVTemplateComponent.CSSClass"/>.
            /// </summary>
            public static readonly PropertyChangedEventArgs CSSClass =
                PropertyHelper.CreateEventArg<WVTemplateComponent, string>(o => o.CSSClass);

            #endregion
        }

        #endregion
    }
}
