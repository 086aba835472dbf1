/*
 * Converts one version 2 view, stored as designer HTML plus database rows for view items, styles
 * and client scripts, into a flat list of StructComp components for the version 3 designer.
 * ProcessV2ElementIntoComponent drives the work. It cleans the HTML and hands the first node to
 * ProcessVersion2TemplateNode, which picks a builder for each element from its hy_designer
 * attribute or tag name. Container builders pass their new component as the parent and recurse
 * through processNodeChildren. Elements tied to database view items are resolved against
 * _viewitems and built by the processViewItem builders, which register each item so translation
 * rows can be attached after the walk. A redirected view skips the HTML, reuses the template of
 * the view it redirects from, and each successful run ends by storing this view's template pointer
 * in _viewPointers.
 */
namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    using System;
    using System.Data;
    using System.Linq;
    using Meldanix.Entity;
    using Meldanix.Data;
    using FenteLor;
    using Meldanix.Types;
    using Meldanix.Common;
    using HtmlAgilityPack;
    using System.Collections.Generic;
    using Meldanix.Common.Core.WorkView;
    using Meldanix.WorkView;
    using Meldanix.WorkView.Core.Doctor;
    using Meldanix.WorkView.Core.Doctor.ViewUpdater;
    using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
    using Meldanix.WorkView.Services;
    using Meldanix.WorkView.Solutions;
    using Meldanix.WorkView.Data;
    using Meldanix.WorkView.Providers;
    using Meldanix.Core;
    using Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3;
    using Guard = Meldanix.Common.Guard;
    using AttributeType = Meldanix.WorkView.AttributeType;
    using FolderType = Meldanix.WorkView.FolderType;


    /// <summary>
    /// Holds the state for converting one view: the parsed HTML, the view record, its view items
    /// and style rows, and a map from view-item ID to the component built for it. The
    /// _viewTemplatePointer filled during the walk is read back and published by
    /// ProcessV2ElementIntoComponent.
    /// </summary>
    class ConvertToVersion3BuilderView : ConvertToVersion3BuilderBase, IWorkViewDoctorSubTest
    {
        /// <summary>
        /// Used only to read access rights when a filter's class is external, to decide whether
        /// inline save stays allowed.
        /// </summary>
        private ISecurityResolver _securityResolver = null;
        /// <summary>
        /// The view's designer HTML. ProcessV2ElementIntoComponent rewrites its InnerHtml in place
        /// before walking it, so the caller's document object is changed too.
        /// </summary>
        private HtmlDocument _htmlDocument = null;
        private readonly Meldanix.WorkView.Services.IHelperObjectFactory _helperObjectFactory = null;
        private readonly IDescriptionServicePrivate _descriptionServicePrivate = null;
        private readonly IDataObjectHelper _dataObjectHelper = null;
        private readonly Meldanix.ISession _session = null;
        private ILegacyView _view = null;
        /// <summary>
        /// View items of this view, loaded only when the view is not a redirection. For a redirect
        /// it stays null, and the HTML walk that reads it never runs.
        /// </summary>
        private Meldanix.ICoreObjectList<Meldanix.WorkView.IViewItem> _viewitems = null;
        /// <summary>
        /// Style rows per view item, matched by ViewItemID in processViewItemNodeStyles. Like
        /// _viewitems, it is loaded only for views that are not redirections.
        /// </summary>
        private Meldanix.ICoreObjectList<Meldanix.WorkView.Solutions.IV2Style> _styles = null;       
        /// <summary>
        /// Maps each converted view item's ID to its component. It is filled by
        /// addViewItemToObjectNameTranslationDictionary during the walk and read afterwards by
        /// processObjectNameTranslationEntries to attach translation rows.
        /// </summary>
        private Dictionary<long, StructComp> _viewItemID2StructComp = null;
        /// <summary>
        /// Global style names. processNodeClass strips them as whole tokens from every element's
        /// class list.
        /// </summary>
        private IEnumerable<IGlobalStyle> _globalStyles = null;
        /// <summary>
        /// Pairs the global-template component UUID with the template UUID. It is set by
        /// processTemplateForView, or for redirects by processViewFromNode. Null means neither ran,
        /// and the conversion then fails.
        /// </summary>
        private ViewTemplateUUID _viewTemplatePointer = null;
        
        public ConvertToVersion3BuilderView(ISession session, IViewUpdaterDataAccess dataAccess, ISecurityResolver securityResolver, HtmlDocument htmldocument, ILegacyView view, System.Collections.Concurrent.ConcurrentDictionary<long, ViewTemplateUUID> viewToTemplateKeys, ICoreAbsStrings strings, IMetadataListDataAccess metadataListDataAccess, Meldanix.WorkView.Providers.IGlobalStyleProvider globalStyleProvider, Meldanix.WorkView.Services.IHelperObjectFactory helperObjectFactory, IDescriptionServicePrivate descriptionServicePrivate, IDataObjectHelper dataObjectHelper) : base(session.DataSourceName, dataAccess, view.DisplayName, view.ID, view.EditorVersion, viewToTemplateKeys, strings, metadataListDataAccess) // Passing in display name and ID to get message with WorkViewDoctor library, errors in the view object itself wont show
        {
            this._securityResolver = securityResolver;
            this._view = view;
            this._htmlDocument = htmldocument;
            this._helperObjectFactory = helperObjectFactory;
            this._descriptionServicePrivate = descriptionServicePrivate;
            this._dataObjectHelper = dataObjectHelper;
            this._session = session;
            // A redirected view has no HTML body of its own, so its view items, styles and client
            // scripts are not loaded here.
            if (!_view.IsRedirection)
            {
                #pragma warning disable FS9999 // methods we depened on is marked obsolute but is not marked for removal
                this._viewitems = dataAccess.GetV2ViewItemsForView(session.DataSourceName, _view.ID);
                this._styles = dataAccess.GetV2StylesForView(session.DataSourceName, _view.ID);
                this._clientScripts = dataAccess.GetV2ClientScriptsForView(session.DataSourceName, _view.ID);
                #pragma warning restore FS9999 // methods we depened on is marked obsolute but is not marked for removal
            }
            // Starts empty for each instance. Repeated view-item IDs are handled when items are
            // registered, not here.
            this._viewItemID2StructComp = new Dictionary<long, StructComp>();
            // Loaded for every view, including redirects, although only the class-list cleanup of
            // the HTML walk reads it.
            this._globalStyles = globalStyleProvider.GetGlobalStyles(session.DataSourceName);

            // This is mostly static, but we might as well keep this way since ConvertToVersion3CustomSubWorker can change
            this.CANNOT_CONVERT_V1_ELEMENT  = "STR_WV_VU_CANNOT_CONVERT_EDITOR_VIEWS";
            this.ELEMENT_NEEDS_CONVERTED_TO_V3 = "STR_WV_VU_VIEW_NEEDS_V3_CONVERSION";
            this.ELEMENT_CONVERTED_TO_V3_SUCCESS = "STR_WV_VU_VIEW_V3_CONVERSION_SUCCESS";
            this.ELEMENT_FAILED_CONVERSION_TO_V3 = "STR_WV_VU_VIEW_FAILED_CONVERSION";
            this.ELEMENT_CANNOT_CONVERT_TO_V3 = "STR_RC_WV_VU_VIEW_CANNOT_CONVERT";
        }

        /// <summary>
        /// Returns this view's components in creation order, with each parent added before its
        /// children. For a normal view the pointer is only set once a hy_designer="View" element is
        /// reached. For a redirect only one global-template component is produced. Throws if the
        /// HTML is empty or no pointer was set; otherwise it publishes the pointer under the view's
        /// ID.
        /// </summary>
        public override List<StructComp> ProcessV2ElementIntoComponent()
        {
            // Passed by ref down the whole recursion. Builders only ever append to it, so its
            // order is the order in which components were created.
            List<StructComp> components = new List<StructComp>();
            if (!_view.IsRedirection)
            {
                // Strips every CR and LF and trims the markup, then reparses it by assigning
                // InnerHtml. The trim makes FirstChild the first element when the markup starts
                // with a tag. Indentation spaces between tags still become text nodes, which the
                // walk skips. Newlines inside text are removed rather than replaced, so "a" CR LF
                // "b" becomes "ab".
                _htmlDocument.DocumentNode.InnerHtml = _htmlDocument.DocumentNode.InnerHtml.Trim().Replace("\r", string.Empty).Replace("\n", string.Empty);
                // An empty or all-whitespace stylesheet leaves no first child. The message names
                // the stylesheet path so the bad view can be found.
                if (_htmlDocument.DocumentNode.FirstChild == null)
                {
                    throw new Exception($"View HTML stylesheet ({_view.GetStyleSheetPath()}) is empty");
                }
                // The walk starts with no parent. The View element's builder creates the root
                // component, which becomes the parent of everything below it.
                this.ProcessVersion2TemplateNode(_htmlDocument.DocumentNode.FirstChild, null, ref components);
                // Must run after the walk, because it only attaches translation rows to view items
                // that the walk has already registered.
                this.processObjectNameTranslationEntries();
            }
            else
            {
                // A redirect has no HTML to read. Passing a null node and parent makes
                // processViewFromNode build only the global-template component and look up the
                // target's template.
                this.processViewFromNode(null, null, ref components);
            }
            // Catches HTML that never reached a hy_designer="View" element, for example markup
            // whose first element is a plain TABLE, which would otherwise convert without any
            // template.
            if (_viewTemplatePointer == default(ViewTemplateUUID))
            {
                throw new Exception($"The View Template pointer was never set for View with ID ({_view.ID}).");
            }
            // Adds or replaces this view's entry so that redirected views converted later can find
            // its template UUID. An existing entry for the same view ID is overwritten with the
            // new pointer.
            this._viewPointers.AddOrUpdate(_view.ID, _viewTemplatePointer, (key, oldvalue) =>
            {
                return _viewTemplatePointer;
            });
            return components;
        }

        /// <summary>
        /// Central dispatcher. A node whose parent is the global-template component is the view
        /// body and always goes to processTemplateForView. Otherwise the hy_designer value picks
        /// the builder, and without one the tag name does. Builders call back into this method for
        /// their children, so the recursion follows the HTML nesting. Unknown designer values and
        /// unknown tags throw, which aborts the whole view.
        /// </summary>
        public void ProcessVersion2TemplateNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            // Only processViewFromNode passes a global-template parent, and it passes the same
            // View node again. That node is therefore read twice: once for the view's own
            // properties and once here for its body.
            if(parentComponent != null && parentComponent.ComponentType == ComponentType.ComponentTypeGlobalTemplate)
            {
                processTemplateForView(node, parentComponent, ref components);
                return;
            }
            // hy_designer takes priority over the tag name, so a SPAN marked LabeledSection is
            // built as a section rather than as a label.
            HtmlAttribute designerAttribute = node.Attributes["hy_designer"];
            if (designerAttribute != null)
            {
                switch (designerAttribute.Value)
                {
                    case "View":                        
                        processViewFromNode(node, parentComponent, ref components);
                        return;
                    case "LabeledSection":
                        this.processLabelSectionFromNode(node, parentComponent, ref components);
                        return;
                    case "HorizontalSeparator":
                        this.processHorizontalSeparatorFromNode(node, parentComponent, ref components);
                        return;
                    case "Label":
                        this.processLabelFromNode(node, parentComponent, ref components);
                        return;
                    case "LineBreak":
                        this.processLineBreakFromNode(node, parentComponent, ref components);
                        return;
                    case "HeaderedContainer":
                        this.processHeaderedContainerFromNode(node, parentComponent, ref components);
                        return;
                    case "HeaderedContainer_Header":
                    case "HeaderedContainer_Content": // It is treated like a table because essentially it is.
                        this.processTableFromNode(node, parentComponent, ref components);
                        return;
                    case "IMG":
                        this.processImageFromNode(node, parentComponent, ref components);
                        return;
                    // A "Workview" designer value is written to the error viewer, and the element
                    // is dropped together with all its children. The walk continues with the
                    // element's siblings.
                    case "Workview":
                        Meldanix.Logging.ErrorViewerWriter.WriteMessage($"Found \"hy_designer\" with value of \"Workview\" for View {this._view.DisplayName}({this._view.ID}), this markup is invalid. The elmement will be skipped and processing will continue.");
                        return;
                    // These values are recognized but have no builder, so they fail the same way
                    // as unknown values. A LabeledSection_Panel element is not dispatched;
                    // processLabelSectionFromNode locates it and walks its children directly.
                    case "button":                    
                    case "iframe": // iframes are compatible with the old designer as 'iframe', but workview changed it to IFrame hence a conversion is needed
                    case "LabeledSection_Label":
                    case "LabeledSection_Panel":
                    default:
                        throw new NotImplementedException($"Unknown or invalid version 2 designer component found {designerAttribute.Value}");
                }
            }
            else if (node != null)
            {
                // Without hy_designer, tags are matched by name ignoring case. SPAN becomes a
                // label, TABLE a table, HR a separator, BR a line break, A a hyperlink and IFRAME
                // an iframe component.
                if (node.Name.Equals("SPAN", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.processLabelFromNode(node, parentComponent, ref components);
                    return;
                }
                else if (node.Name.Equals("TABLE", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.processTableFromNode(node, parentComponent, ref components);
                    return;
                }
                else if (node.Name.Equals("HR", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.processHorizontalSeparatorFromNode(node, parentComponent, ref components);
                    return;
                }
                else if (node.Name.Equals("BR", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.processLineBreakFromNode(node, parentComponent, ref components);
                    return;
                }
                else if (node.Name.Equals("A", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.processHyperlinkFromNode(node, parentComponent, ref components);
                    return;
                }
                else if (node.Name.Equals("iframe", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.processIFrameFromNode(node, parentComponent, ref components);
                    return;
                }
                else if (node.Name.Equals("Workview", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (node.Attributes["name"] != null)
                    {
                        // An unmatched name is only logged and the element skipped. A view with no
                        // view items at all throws instead.
                        if (_viewitems != null && _viewitems.Count > 0)
                        {
                            string viewItemName = node.Attributes["name"].Value;
                            // An item that is not an IV2ViewItem becomes null through the as cast
                            // and is reported as missing, like an unknown name.
                            IV2ViewItem viewItem = _viewitems.FirstOrDefault(x => x.ItemName == viewItemName) as IV2ViewItem;
                            if (viewItem != null)
                            {
                                this.processViewItemFromNode(viewItem, node, parentComponent, ref components);
                                return;
                            }
                            else
                            {
                                this._logItem.Children.Add(new WVResultsLogItem($"No ViewItem with name \"{viewItemName}\" found in database for View {this._view.DisplayName}({this._view.ID}), viewitem will be skipped and processing will continue.", WVLogIconType.Error));
                            }
                        }
                        else
                        {
                            throw new Exception($"No ViewItems found for View {this._view.DisplayName} with ID {this._view.ID}.");
                        }
                    }
                    else
                    {
                        throw new Exception($"Found Workview tag but it is missing name attribute that links to viewitem for View {this._view.DisplayName} with ID {this._view.ID}.");
                    }
                }
                else
                {
                    // Any other element, such as DIV or P, is rejected and stops the conversion of
                    // this view.
                    throw new Exception($"Found tag \"{node.Name}\" that is unknown by the designer for View {this._view.DisplayName} with ID {this._view.ID}.");
                }
            }
        }

        /// <summary>
        /// Builds the global-template component that stands for the view itself. Its name, help
        /// text, data source target and version properties come from _view, not from the HTML. For
        /// a normal view it then re-dispatches the same node, which reaches processTemplateForView
        /// because the parent is now this global template. For a redirect the node is null and is
        /// never read.
        /// </summary>
        private void processViewFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            // The parent is null when called from ProcessV2ElementIntoComponent, which makes this
            // the first component in the list.
            StructComp viewComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeGlobalTemplate, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            
            components.Add(viewComponent);

            viewComponent.Name = this._view.Name;
            viewComponent.Sequence = this._view.Sequence;
            // Name and help text come from the view record. Help text is stored as a
            // Description-type property and the others as String-type properties.
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropName, this._view.DisplayName, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropHelpText, this._view.HelpText, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Description));
            // The target is table data keyed by the view's DataSourceID. Property3 records a
            // schema source type, and the target version ID is the view's own ID.
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceTableData), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, this._view.DataSourceID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropProperty3, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceSchema), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetVersionID, this._view.ID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            // Marks the result as a version 3 template extension. The behavior flags value is the
            // constant 1 for every view.
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropTemplateExtensionType, Convert.ToInt64(EditorVersion.Version3), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, 1L, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            // A redirect reuses the template of the view it redirects from. That view's pointer
            // must already be in _viewPointers with a non-empty TemplateUUID, or the conversion
            // throws.
            if (this._view.IsRedirection)
            {                
                if (!this._viewPointers.TryGetValue(this._view.RedirectedFromId, out ViewTemplateUUID targetTemplateUUID) || StringUtils.IsNullOrEmpty(targetTemplateUUID.TemplateUUID))
                {
                    throw new Exception($"Redirected View is missing or has not been converted yet.");
                }
                viewComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropGlobalTemplateID, targetTemplateUUID.TemplateUUID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                // Pairs this view's own global-template UUID with the target's template UUID. A
                // chain of redirects therefore resolves to the same template, because each link
                // copies the TemplateUUID it found.
                this._viewTemplatePointer = new ViewTemplateUUID(viewComponent.UUID, targetTemplateUUID.TemplateUUID);
                return;
            }

            // Recurses into the dispatcher with this component as the parent; the global-template
            // check there routes the node to processTemplateForView.
            this.ProcessVersion2TemplateNode(node, viewComponent, ref components);
        }

        /// <summary>
        /// Builds the view template component for the view body and links it to the global template
        /// through GlobalTemplateID. It derives the body's alignment from a text-align style or
        /// from class tokens, attaches template-scoped scripts, and then converts every child
        /// element under the template.
        /// </summary>
        private void processTemplateForView(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            // Created with no parent. It is tied to the global template only by UUID, so the
            // body's components hang off a separate root.
            StructComp viewTemplateComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeViewTemplate, null, this._helperObjectFactory, this._descriptionServicePrivate);
            viewTemplateComponent.Name = this._view.Name;
            // For a view that is not a redirect, this is the only place where the pointer checked
            // at the end of ProcessV2ElementIntoComponent gets set.
            this._viewTemplatePointer = new ViewTemplateUUID(parentComponent.UUID, viewTemplateComponent.UUID);
            parentComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropGlobalTemplateID, viewTemplateComponent.UUID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String)); // Per view we need to update the GlobalTemplateID of hte StructComp for the view before we insert into database
            viewTemplateComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceTableData), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewTemplateComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, this._view.DataSourceID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            // None means no alignment has been found yet. It falls back to AlignLeft further down.
            ComponentTemplateBehaviors defaultAlignment = ComponentTemplateBehaviors.None;

            // Holds the class value with dranerel_wv_view and the global style names removed, or
            // null when nothing is left. The alignment code below may strip more tokens from it.
            var className = this.processNodeClass(node.Attributes["class"], "dranerel_wv_view");

            // Parsed from the node's inline style. The list is edited below before it is stored on
            // the template.
            var styles = this.processNodeStyles(node.Attributes["style"]);
            StructCompStyle textAlignment = null;
            // A text-align style wins over the class. Its value picks the alignment and removes
            // the matching word from the class list. Other values, such as justify, still count as
            // a found text-align style but leave defaultAlignment at None, so the left default
            // applies.
            foreach (StructCompStyle style in styles)
            {
                if (style.Name.Equals("text-align", StringComparison.InvariantCultureIgnoreCase))
                {
                    textAlignment = style;
                    if (style.Value.Equals("left", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (className != null)
                        {
                            className.Value = removeAllInstancesOfStringFromString(className.Value, "left");
                        }
                        defaultAlignment = ComponentTemplateBehaviors.AlignLeft;
                    }
                    else if (style.Value.Equals("center", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (className != null)
                        {
                            className.Value = removeAllInstancesOfStringFromString(className.Value, "center");
                        }
                        defaultAlignment = ComponentTemplateBehaviors.AlignCenter;
                    }
                    else if (style.Value.Equals("right", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (className != null)
                        {
                            className.Value = removeAllInstancesOfStringFromString(className.Value, "right");
                        }
                        defaultAlignment = ComponentTemplateBehaviors.AlignRight;
                    }
                }
            }

            // The text-align rule is removed from the styles because the behavior flags now carry
            // the alignment.
            if (textAlignment != null)
            {
                styles.Remove(textAlignment);
            }
            else if (className != null && !string.IsNullOrWhiteSpace(className.Value))
            {
                // LG:  There was no css style for the view text-align so we need to look for it in the class but we could also just clean it here, we don't need to track it
                long wasLengthOfProcessString = className.Value.Length;
                // Class tokens are checked only for center and then right. A left token is not
                // removed and needs no flag, since left is the default. Example: "x center"
                // shrinks to "x", so AlignCenter. "x right" is unchanged by the first call and
                // shrinks by the second, so AlignRight.
                className.Value = removeAllInstancesOfStringFromString(className.Value, "center");
                if (className.Value.Length < wasLengthOfProcessString) // There is no reason to execute RemoveAllInstancesOfStringFromString twice.
                {
                    defaultAlignment = ComponentTemplateBehaviors.AlignCenter;
                }
                else
                {
                    className.Value = removeAllInstancesOfStringFromString(className.Value, "right");
                    if (className.Value.Length < wasLengthOfProcessString)
                    {
                        defaultAlignment = ComponentTemplateBehaviors.AlignRight;
                    }
                }
            }

            if (defaultAlignment == ComponentTemplateBehaviors.None)
            {
                defaultAlignment = ComponentTemplateBehaviors.AlignLeft; // Left is the default view aligment in 2.6
            }
            // The alignment is stored as the template's behavior flags. At this point it is never
            // None.
            viewTemplateComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(defaultAlignment), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            viewTemplateComponent.SetStyleRange(styles); // The styles will be on the View Tempalte component in 2.6, since it is the one that is tag was under in the HTML doc.

            viewTemplateComponent.SetProperty(className); // template level class (dranerel_wv_view) is the 'item style' for the global template. I don't believe it adds benefit to convert it to a component style but since everything goes inline and the Extjs stuff regardless we just put it on the component for the global template

            // Only template-scoped scripts go on the template; view-item scripts are attached by
            // the view-item builders through FieldID. Scripts that fail
            // IsScriptClearOfNegativeOnes or have empty text are dropped without a log entry.
            foreach (IClientScript cs in this._clientScripts.Where(x => x.ScopeType == ScriptScope.TemplateScripts))
            {
                if (ConvertToVersion3BuilderBase.IsScriptClearOfNegativeOnes(cs) && StringUtils.IsNotNullOrEmpty(cs.ScriptText))
                {
                    viewTemplateComponent.AddScript(new StructCompScript(this.DataSourceName, cs));
                }
            }

            // Added before its children are walked, so the template precedes its descendants in
            // the list.
            components.Add(viewTemplateComponent);
            
            // The view is basically the component we were just created
            this.processNodeChildren(node.ChildNodes, viewTemplateComponent, ref components);
        }

        /// <summary>
        /// Converts a labeled section into a container that holds an optional label, an optional
        /// separator and a nested body container. All three are looked up among the direct
        /// children, and only the body's children are walked recursively. Other direct children of
        /// the section are ignored.
        /// </summary>
        private void processLabelSectionFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            StructComp structComp = new StructComp(this.DataSourceName, ComponentType.ComponentTypeContainer, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            structComp.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            components.Add(structComp);
            // The NAME attribute, when present, wins over the generic container name.
            structComp.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeContainer.ToString());

            // The base class dranerel_wv_labeled_section always ends up on the result.
            // processNodeClass removes it and it is put back at the front, so "x
            // dranerel_wv_labeled_section" becomes "dranerel_wv_labeled_section x".
            StructCompProp structCompProp = this.processNodeClass(node.Attributes["class"], "dranerel_wv_labeled_section");
            if (structCompProp != null && !string.IsNullOrWhiteSpace(structCompProp.Value))
            {
                structCompProp.Value = "dranerel_wv_labeled_section " + structCompProp.Value;
            }
            else
            {
                structCompProp = new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropHTMLClasses, "dranerel_wv_labeled_section", this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String);
            }
            structComp.SetProperty(structCompProp);
            addHelpTextFromElementIfAvailable(node, structComp);

            // The first SPAN child, or the first child with exactly the class "dranerel_wv_label", is
            // taken as the section's label.
            HtmlNode labelNode = node.ChildNodes.FirstOrDefault(x => x.Name.Equals("SPAN", StringComparison.InvariantCultureIgnoreCase) || (x.Attributes["class"] != null && x.Attributes["class"].Value == "dranerel_wv_label"));
            if (labelNode != null)
            {
                // The label sits directly under the section container and is added before the
                // separator and the body.
                this.processLabelFromNode(labelNode, structComp, ref components);
            }

            // Only the first hr child becomes the separator; any later ones are ignored.
            HtmlNode horizontalNode = node.ChildNodes.FirstOrDefault(x => x.Name.Equals("hr", StringComparison.InvariantCultureIgnoreCase));
            if (horizontalNode != null)
            {
                this.processHorizontalSeparatorFromNode(horizontalNode, structComp, ref components);
            }

            // The body is the child marked LabeledSection_Panel. Failing that, the last child is
            // used, unless it is the label or separator already taken.
            HtmlNode bodyNode = node.ChildNodes.FirstOrDefault(x => x.Attributes["hy_designer"] != null && x.Attributes["hy_designer"].Value == "LabeledSection_Panel");
            if (bodyNode == null && node.LastChild != labelNode && node.LastChild != horizontalNode)
            {
                bodyNode = node.LastChild; // Hail Mary last child is probably the body
            }

            // The body becomes its own container nested under the section. It gets a name, but no
            // styles or classes from its element.
            if (bodyNode != null)
            {
                StructComp bodyStructComp = new StructComp(this.DataSourceName, ComponentType.ComponentTypeContainer, structComp, this._helperObjectFactory, this._descriptionServicePrivate);
                bodyStructComp.Name = this.processNodeAttributesForName(bodyNode.Attributes, ComponentType.ComponentTypeContainer.ToString());
                components.Add(bodyStructComp);
                this.processNodeChildren(bodyNode.ChildNodes, bodyStructComp, ref components);
            }
            else
            {
                // A section whose children are only its label and separator, or that has no
                // children, has no body and fails the conversion.
                throw new Exception($"View {this._view.DisplayName} with ID {this._view.ID} contains a container that is missing its body element.");
            }
        }

        /// <summary>
        /// HR and HorizontalSeparator elements become a leaf separator carrying only styles, a name
        /// and leftover classes.
        /// </summary>
        private void processHorizontalSeparatorFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            var horizontalSeparatorComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeHorizontalSeparator, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            horizontalSeparatorComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            horizontalSeparatorComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeHorizontalSeparator.ToString());
            horizontalSeparatorComponent.SetProperty(this.processNodeClass(node.Attributes["class"], null));
            components.Add(horizontalSeparatorComponent);
        }

        /// <summary>
        /// A label may stand for a database view item. data-viewitemid is tried first as an ID,
        /// then the element's id attribute is matched against ItemName. Any miss falls through to a
        /// plain text label, so an unknown item never stops the conversion on this path.
        /// </summary>
        private void processLabelFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            bool processFromNodeText = false;
            HtmlAttribute viewItemAttribute = node.Attributes["data-viewitemid"];
            if (viewItemAttribute != null)
            {
                if (_viewitems != null && _viewitems.Count > 0)
                {
                    long viewItemId = default(long);
                    // A value that does not parse leaves viewItemId at 0. That matches only an
                    // item whose ID is 0, before the ItemName fallback is tried.
                    long.TryParse(viewItemAttribute.Value, out viewItemId);

                    // Matching by ID comes first because it is exact; item names are only the
                    // fallback.
                    IV2ViewItem viewItem = _viewitems.FirstOrDefault(x => x.ID == viewItemId) as IV2ViewItem;

                    if (viewItem == null)
                    {
                        // For most cases should be able to rely on this, but when the user copies and pastes labels from other views sometimes the id is for a different view
                        viewItem = _viewitems.FirstOrDefault(x => x.ItemName == node.Id) as IV2ViewItem;
                    }

                    if (viewItem != null)
                    {
                        this.processViewItemFromNode(viewItem, node, parentComponent, ref components);
                        return;
                    }
                    else
                    {
                        processFromNodeText = true; // No more viewitems to check, process label as normal labeld
                    }
                }
                else
                {
                    // Log and process like a normal label
                    Meldanix.Logging.ErrorViewerWriter.Write(new Exception($"No ViewItems found for View {this._view.ID}."));
                    processFromNodeText = true; // No more viewitem to check, process samel as normal labels
                }
            }
            else
            {
                processFromNodeText = true; // No viewitem found, process as node as normal label.
            }            

            if (processFromNodeText)
            {
                // Else if the above labels where false process as normal labeld
                this.processLabelFromNodeText(node, parentComponent, ref components);
            }
        }

        /// <summary>
        /// Builds a plain label from the element's own text. processDisplayNameForPadding turns
        /// blanks at the ends into padding styles and sets the Name property. Long text is handed
        /// to processSnippetFromLabelNode instead.
        /// </summary>
        private void processLabelFromNodeText(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            // InnerText also joins the text of nested elements, so a SPAN with inner markup yields
            // all of its text.
            string labelName = node.InnerText;
            if (StringUtils.IsNullOrEmpty(labelName))
            {
                labelName = string.Empty; // We will keep this as empty ""
                // An empty label is only logged, with no icon, and is still converted with an
                // empty name.
                this._logItem.Children.Add(new WVResultsLogItem($"View {this._view.DisplayName} with ID {this._view.ID} contains a label with no value.", WVLogIconType.None));
            }

            // 255 characters is the limit for a label name. The length is measured on the raw
            // InnerText, before padding and "&nbsp;" are stripped.
            if (labelName.Length > 255)
            {
                this.processSnippetFromLabelNode(node, parentComponent, ref components);
                return;
            }

            StructComp labelComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeLabel, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            labelComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            labelComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeLabel.ToString());
            // Called after the element's styles are applied, so padding from blanks is added on
            // top of them.
            this.processDisplayNameForPadding(labelComponent, labelName);
            // dranerel_wv_label is stripped as the default label class. The property is only set
            // when other classes remain.
            StructCompProp structCompProp = this.processNodeClass(node.Attributes["class"], "dranerel_wv_label");
            if (structCompProp != null)
            {
                labelComponent.SetProperty(structCompProp);
            }

            // A non-empty title attribute becomes the help text.
            addHelpTextFromElementIfAvailable(node, labelComponent);
            components.Add(labelComponent);
        }

        /// <summary>
        /// Long label text is carried as a snippet, an RssFeed-type component. Its source is the
        /// raw label text, stored as a Resource-type property named snippetsource. No padding
        /// processing happens, so blanks and entities stay in the stored text.
        /// </summary>
        private void processSnippetFromLabelNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            StructComp snippetComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeRssFeed, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            snippetComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            snippetComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeRssFeed.ToString());
            StructCompProp structCompProp = this.processNodeClass(node.Attributes["class"], "dranerel_wv_label");
            if (structCompProp != null)
            {
                snippetComponent.SetProperty(structCompProp);
            }

            // Both callers reach this method only with text longer than 255 characters.
            string labelValue = node.InnerText;
            if (StringUtils.IsNullOrEmpty(labelValue))
            {
                throw new Exception($"View {this._view.DisplayName} with ID {this._view.ID} contains a label with no value.");
            }
            addHelpTextFromElementIfAvailable(node, snippetComponent);
            snippetComponent.SetProperty(
                new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropFileLocation, labelValue, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Resource, "snippetsource")
                );
            components.Add(snippetComponent);            
        }

        /// <summary>
        /// BR and LineBreak elements become a leaf with styles, a name and classes; their children
        /// are not walked.
        /// </summary>
        private void processLineBreakFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            var lineBreakComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeLineBreak, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            lineBreakComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            lineBreakComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeLineBreak.ToString());
            lineBreakComponent.SetProperty(this.processNodeClass(node.Attributes["class"], null));
            components.Add(lineBreakComponent);
        }

        /// <summary>
        /// The container gets styles, classes and help text. Its children are walked through the
        /// dispatcher, and those marked HeaderedContainer_Header or HeaderedContainer_Content are
        /// converted as tables.
        /// </summary>
        private void processHeaderedContainerFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            StructComp headeredContainerComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeContainer, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            headeredContainerComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            headeredContainerComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeContainer.ToString());
            headeredContainerComponent.SetProperty(this.processNodeClass(node.Attributes["class"], null));
            addHelpTextFromElementIfAvailable(node, headeredContainerComponent);
            components.Add(headeredContainerComponent);
            this.processNodeChildren(node.ChildNodes, headeredContainerComponent, ref components);
        }

        /// <summary>
        /// Converts a table into a nested tree: table, column group and columns, body, rows and
        /// cells. Border behavior flags come from the table's own style and from the first cell's
        /// style. Only the first COLGROUP and the first TBODY child are read. Rows in THEAD, TFOOT
        /// or directly under the table produce no components.
        /// </summary>
        private void processTableFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            var tableComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeTable, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            tableComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));

            long tableBehaviorFlags = 0;
            // A border or border-width style on the table sets StandardRuleBorder. The exact name
            // match works because processNodeStyles lowercases style names.
            if(tableComponent.Styles.FirstOrDefault((o) => o.Name == "border") != null || tableComponent.Styles.FirstOrDefault((o) => o.Name == "border-width") != null)
            {
                tableBehaviorFlags.SetFlag(ComponentTableBehaviors.StandardRuleBorder, true);
            }

            tableComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeTable.ToString());
            tableComponent.SetProperty(this.processNodeClass(node.Attributes["class"], null));
            components.Add(tableComponent);

            // Only the first COLGROUP child is read, and it becomes a column-group component under
            // the table.
            HtmlNode colGroupNode = node.ChildNodes.FirstOrDefault(x => x.Name.Equals("COLGROUP", StringComparison.InvariantCultureIgnoreCase));
            if (colGroupNode != null)
            {
                StructComp columnGroupComponment = new StructComp(this.DataSourceName, ComponentType.ComponentTypeTableColumnsGroup, tableComponent, this._helperObjectFactory, this._descriptionServicePrivate);
                columnGroupComponment.Name = this.processNodeAttributesForName(colGroupNode.Attributes, ComponentType.ComponentTypeTableColumnsGroup.ToString());
                components.Add(columnGroupComponment);

                // Legacy COL attributes become CSS styles; any other attribute on a COL is
                // ignored. Example: align="right" width="40%" gives text-align:right and
                // width:40%, while align="char" gives nothing.
                foreach (HtmlNode colNodes in colGroupNode.ChildNodes)
                {
                    if (this.ignoreNodeType(colNodes))
                    {
                        continue;
                    }
                    List<StructCompStyle> colNodesStyles = new List<StructCompStyle>();
                    foreach (HtmlAttribute htmlAttribute in colNodes.Attributes)
                    {
                        if (htmlAttribute.Name.Equals("ALIGN", StringComparison.InvariantCultureIgnoreCase) && !htmlAttribute.Value.Equals("char", StringComparison.InvariantCultureIgnoreCase)) // LG: Update char was only supports for TH and TD and is never really used
                        {
                            colNodesStyles.Add(new StructCompStyle(this.DataSourceName, "text-align", htmlAttribute.Value));
                        }
                        else if (htmlAttribute.Name.Equals("BGCOLOR", StringComparison.InvariantCultureIgnoreCase))
                        {
                            colNodesStyles.Add(new StructCompStyle(this.DataSourceName, "background-color", htmlAttribute.Value));
                        }
                        else if (htmlAttribute.Name.Equals("VALIGN", StringComparison.InvariantCultureIgnoreCase))
                        {
                            colNodesStyles.Add(new StructCompStyle(this.DataSourceName, "vertical-align", htmlAttribute.Value));
                        }
                        else if (htmlAttribute.Name.Equals("WIDTH", StringComparison.InvariantCultureIgnoreCase))
                        {
                            colNodesStyles.Add(new StructCompStyle(this.DataSourceName, "width", htmlAttribute.Value));
                        }
                    }
                    // Each column joins the column group with the styles built from its
                    // attributes. It gets no classes and no children.
                    StructComp columnComponment = new StructComp(this.DataSourceName, ComponentType.ComponentTypeTableColumns, columnGroupComponment, this._helperObjectFactory, this._descriptionServicePrivate);
                    columnComponment.Name = this.processNodeAttributesForName(colNodes.Attributes, ComponentType.ComponentTypeTableColumns.ToString());
                    columnComponment.SetStyleRange(colNodesStyles);
                    components.Add(columnComponment);
                }
            }

            bool didProcessRowsAndColumnStyles = false; // only need to check one conditonal for 2.6's border
            HtmlNode tbodyNode = node.ChildNodes.FirstOrDefault(x => x.Name.Equals("TBODY", StringComparison.InvariantCultureIgnoreCase));
            if (tbodyNode != null)
            {
                // The body component sits under the table, and each row element becomes a row
                // component under it.
                StructComp tbodyComponment = new StructComp(this.DataSourceName, ComponentType.ComponentTypeTableBody, tableComponent, this._helperObjectFactory, this._descriptionServicePrivate);
                tbodyComponment.Name = this.processNodeAttributesForName(tbodyNode.Attributes, ComponentType.ComponentTypeTableBody.ToString());
                components.Add(tbodyComponment);
                foreach (HtmlNode tRowNodes in tbodyNode.ChildNodes)
                {
                    if (this.ignoreNodeType(tRowNodes))
                    {
                        continue;
                    }

                    StructComp trComponment = new StructComp(this.DataSourceName, ComponentType.ComponentTypeTableRow, tbodyComponment, this._helperObjectFactory, this._descriptionServicePrivate);
                    trComponment.Name = this.processNodeAttributesForName(tRowNodes.Attributes, ComponentType.ComponentTypeTableRow.ToString());
                    components.Add(trComponment);

                    // Every element child of a row becomes a column component, whatever its tag.
                    // Text and comment nodes between cells are skipped.
                    foreach (HtmlNode tColumnNodes in tRowNodes.ChildNodes)
                    {
                        if (this.ignoreNodeType(tColumnNodes))
                        {
                            continue;
                        }

                        StructComp tdComponment = new StructComp(this.DataSourceName, ComponentType.ComponentTypeTableColumn, trComponment, this._helperObjectFactory, this._descriptionServicePrivate);
                        tdComponment.Name = this.processNodeAttributesForName(tColumnNodes.Attributes, ComponentType.ComponentTypeTableColumn.ToString());
                        components.Add(tdComponment);

                        // Only the first non-text cell of the whole table is inspected, and only
                        // its first border-related style counts. Example: "border-bottom:1px
                        // solid;border-right:1px solid" yields InnerHorizontalBorders alone,
                        // because the loop breaks at border-bottom.
                        if (!didProcessRowsAndColumnStyles)
                        {
                            // Here for Border Booleans
                            foreach (var cellStyle in processNodeStyles(tColumnNodes.Attributes["style"]))
                            {
                                if (cellStyle.Name.Equals("border", StringComparison.InvariantCultureIgnoreCase) || cellStyle.Name.Equals("border-width", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    tableBehaviorFlags.SetFlag(ComponentTableBehaviors.OutlineBorder, true); // Suggested by PO As of 8/4/2016 that since all columns had this outline style they wanted a value they could give the user
                                    break;
                                }
                                else if (cellStyle.Name.Equals("border-right", StringComparison.InvariantCultureIgnoreCase) || cellStyle.Name.Equals("border-right-width", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    tableBehaviorFlags.SetFlag(ComponentTableBehaviors.InnerVerticalBorders, true);
                                    break;
                                }
                                else if (cellStyle.Name.Equals("border-bottom", StringComparison.InvariantCultureIgnoreCase) || cellStyle.Name.Equals("border-bottom-width", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    tableBehaviorFlags.SetFlag(ComponentTableBehaviors.InnerHorizontalBorders, true);
                                    break;
                                }
                            }

                            didProcessRowsAndColumnStyles = true;
                        }                        
                        // Cell content is walked recursively, so nested tables, labels and images
                        // sit under their cell component.
                        this.processNodeChildren(tColumnNodes.ChildNodes, tdComponment, ref components);
                    }
                }
            }

            // The flags are stored last, after every row has been walked, because the first cell's
            // border style is only known then.
            tableComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, tableBehaviorFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
        }

        /// <summary>
        /// The image source is the data-res-id value, stored as a String-type file location. An
        /// image without it is still converted and only logged, so it can be fixed in the designer
        /// later.
        /// </summary>
        private void processImageFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            StructComp imageComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeImage, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            imageComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            imageComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeImage.ToString());
            imageComponent.SetProperty(this.processNodeClass(node.Attributes["class"], null));

            HtmlAttribute attribute = node.Attributes["data-res-id"];
            if (attribute != null && StringUtils.IsNotNullOrEmpty(attribute.Value))
            {
                imageComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropFileLocation, attribute.Value, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            }
            else
            {
                _logItem.Children.Add(new WVResultsLogItem($"Image Resource for View \"{_view.DisplayName}\" with ID {_view.ID} is missing.  You can update the image after the conversion process completes by opening the designer and selecting any image component that does not display correctly.", WVLogIconType.None));
            }

            addHelpTextFromElementIfAvailable(node, imageComponent);
            components.Add(imageComponent);            
        }

        /// <summary>
        /// A plain A element needs non-empty text, which becomes the Name property as written,
        /// without padding handling; an empty link throws. href is optional and, when present, is
        /// stored as a Resource-type property named hyperlinksourceurl.
        /// </summary>
        private void processHyperlinkFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            StructComp hyperlinkComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeHyperlink, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            hyperlinkComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            hyperlinkComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeHyperlink.ToString());
            // dranerel_wv_hyperlink is the default class removed from the class list.
            hyperlinkComponent.SetProperty(this.processNodeClass(node.Attributes["class"], "dranerel_wv_hyperlink"));

            if (StringUtils.IsNotNullOrEmpty(node.InnerText))
            {
                hyperlinkComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropName, node.InnerText, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            }
            else
            {
                throw new Exception($"View {this._view.DisplayName} with ID {this._view.ID} contains an empty hyperlink.");
            }

            HtmlAttribute attribute = node.Attributes["href"];
            if (attribute != null)
            {
                hyperlinkComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropFileLocation, attribute.Value, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Resource, "hyperlinksourceurl"));
            }

            addHelpTextFromElementIfAvailable(node, hyperlinkComponent);
            components.Add(hyperlinkComponent);
        }

        /// <summary>
        /// Converts an IFRAME into an IFrame component. Size attributes become styles, src becomes
        /// a resource location, and the HTML boolean attributes and sandbox tokens become UI and
        /// permission flags. Unsupported sandbox tokens and allowpaymentrequest are only logged,
        /// and the conversion itself is logged as a note.
        /// </summary>
        private void processIFrameFromNode(HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            _logItem.Children.Add(new WVResultsLogItem($"View {this._view.DisplayName} with ID {this._view.ID} contains an iframe that was not supported previously but is now available. Attempting to convert it to IFrame Component.", WVLogIconType.None));
            StructComp iFrameCompoent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeIFrame, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            iFrameCompoent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            // The height attribute is used only when the style attribute did not already set a
            // height, so the style wins. The value is passed with "px" to
            // AppendStringIfValueIsLong.
            if (iFrameCompoent.Styles.FirstOrDefault(o => o.Name == "height") == null)
            {
                HtmlAttribute heightNodeAttribute = node.Attributes["height"];
                if(heightNodeAttribute != null)
                {
                    iFrameCompoent.SetStyle(new StructCompStyle(this.DataSourceName, "height", WorkViewUtilities.AppendStringIfValueIsLong(heightNodeAttribute.Value, "px")));
                }
            }

            if (iFrameCompoent.Styles.FirstOrDefault(o => o.Name == "width") == null)
            {
                HtmlAttribute widthNodeAttribute = node.Attributes["width"];
                if (widthNodeAttribute != null)
                {
                    iFrameCompoent.SetStyle(new StructCompStyle(this.DataSourceName, "width", WorkViewUtilities.AppendStringIfValueIsLong(widthNodeAttribute.Value, "px")));
                }
            }

            iFrameCompoent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeIFrame.ToString());
            iFrameCompoent.SetProperty(this.processNodeClass(node.Attributes["class"], "dranerel_wv_embedded_iframe"));
            
            // Both flag sets start at zero, collect bits through SetFlag, and are written as two
            // properties at the end.
            long uiFlags = 0L;
            long permFlags = 0L;

            HtmlAttribute iFrameSource = node.Attributes["src"];
            if(iFrameSource != null)
            {
                // src is stored as a Resource-type property named iframesourceurl. A missing src
                // is only logged.
                iFrameCompoent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropFileLocation, iFrameSource.Value, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Resource, "iframesourceurl"));
            }
            else
            {
                _logItem.Children.Add(new WVResultsLogItem($"View {this._view.DisplayName} with ID {this._view.ID} contains an iframe with no source URL.", WVLogIconType.None));
            }

            // verifyIfAttributeIsSet treats a bare seamless, seamless="seamless" and
            // seamless="true" as set.
            uiFlags.SetFlag(ComponentUIFlags.Seamless, this.verifyIfAttributeIsSet(node, "seamless"));

            // No sandbox attribute means no sandbox, so all five allow flags are set. A sandbox
            // attribute with an empty value keeps all five off. Tokens are space-separated and
            // matched ignoring case. Example: sandbox="allow-scripts allow-popups" sets only the
            // scripts flag and logs allow-popups.
            HtmlAttribute sandboxAttributes = node.Attributes["sandbox"];
            if(sandboxAttributes != null)
            {
                if (StringUtils.IsNotNullOrEmpty(sandboxAttributes.Value)) // No sandbox expresses that it is in strict mode 
                {
                    string[] individualSandboxAttributes = sandboxAttributes.Value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string sandboxAttribute in individualSandboxAttributes)
                    {
                        if (sandboxAttribute.Equals("allow-forms", StringComparison.InvariantCultureIgnoreCase))
                        {
                            permFlags.SetFlag(ComponentPermissionFlags.AllowFormsiFrameEmbedding, true);
                        }
                        else if (sandboxAttribute.Equals("allow-same-origin", StringComparison.InvariantCultureIgnoreCase))
                        {
                            permFlags.SetFlag(ComponentPermissionFlags.AllowSameOriginiFrameEmbedding, true);
                        }
                        else if (sandboxAttribute.Equals("allow-scripts", StringComparison.InvariantCultureIgnoreCase))
                        {
                            permFlags.SetFlag(ComponentPermissionFlags.AllowScriptsiFrameEmbedding, true);
                        }
                        else if (sandboxAttribute.Equals("allow-top-navigation", StringComparison.InvariantCultureIgnoreCase))
                        {
                            permFlags.SetFlag(ComponentPermissionFlags.AllowTopNavigationiFrameEmbedding, true);
                        }
                        else if (sandboxAttribute.Equals("allow-presentation", StringComparison.InvariantCultureIgnoreCase))
                        {
                            permFlags.SetFlag(ComponentPermissionFlags.AllowPresentationiFrameEmbedding, true);
                        }
                        else
                        {
                            _logItem.Children.Add(new WVResultsLogItem($"View {this._view.DisplayName} with ID {this._view.ID} contains a iframe that has \"{sandboxAttribute}\" sandbox attribute property set. This is not supported and the attribute will be skipped.", WVLogIconType.None));
                        }
                    }                    
                }
            }
            else
            {
                permFlags.SetFlag(ComponentPermissionFlags.AllowFormsiFrameEmbedding, true);
                permFlags.SetFlag(ComponentPermissionFlags.AllowSameOriginiFrameEmbedding, true);
                permFlags.SetFlag(ComponentPermissionFlags.AllowScriptsiFrameEmbedding, true);
                permFlags.SetFlag(ComponentPermissionFlags.AllowTopNavigationiFrameEmbedding, true);
                permFlags.SetFlag(ComponentPermissionFlags.AllowPresentationiFrameEmbedding, true);
            }

            // allowfullscreen is read on its own, whatever the sandbox says.
            permFlags.SetFlag(ComponentPermissionFlags.AllowFullScreeniFrameEmbedding, verifyIfAttributeIsSet(node, "allowfullscreen"));

            if (verifyIfAttributeIsSet(node, "allowpaymentrequest")) // this is no officially supported by anyone yet https://developer.mozilla.org/en-US/docs/Web/API/Web_Payments_API look at uses of iframes not hyper links
            {
                _logItem.Children.Add(new WVResultsLogItem($"View {this._view.DisplayName} with ID {this._view.ID} contains a iframe that has \"allowpaymentrequest\" set this is not supported and the attribute will be skipped.", WVLogIconType.None));
            }

            // ShowLabelLeft and AllowRefresh are cleared explicitly for every iframe.
            uiFlags.SetFlag(ComponentUIFlags.ShowLabelLeft, false);
            permFlags.SetFlag(ComponentPermissionFlags.AllowRefresh, false);
            
            addHelpTextFromElementIfAvailable(node, iFrameCompoent);

            iFrameCompoent.SetProperty(
                new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropUIFlags, uiFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String)
            );
            iFrameCompoent.SetProperty(
                new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPermFlags, permFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String)
            );
            components.Add(iFrameCompoent);
        }


        /// <summary>
        /// Routes a resolved view item to the builder for its ItemType. Most builders then read the
        /// matching typed accessor, such as Attribute, Document or Button, and throw if it is null.
        /// Any other type throws here.
        /// </summary>
        private void processViewItemFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            #pragma warning disable FS9999 // ItemType is marked for removal as we move to the new viewitem, the new viewitems are ItemTypes2
            switch (viewItem.Type)
            {
                case ItemType.Attribute:
                    this.processViewItemAttributeFromNode(viewItem, node, parentComponent, ref components);
                    return;
                case ItemType.Document:
                    this.processViewItemDocumentFromNode(viewItem, node, parentComponent, ref components);
                    return;
                case ItemType.Button:
                    this.processViewItemButtonFromNode(viewItem, node, parentComponent, ref components);
                    return;
                case ItemType.Filter:
                    this.processViewItemFilterFromNode(viewItem, node, parentComponent, ref components);
                    return;
                case ItemType.Folder:
                    this.processViewItemFolderFromNode(viewItem, node, parentComponent, ref components);
                    return;
                case ItemType.Hyperlink:                    
                    this.processViewItemHyperlinkFromNode(viewItem, node, parentComponent, ref components);
                    return;
                case ItemType.Label:
                    this.processViewItemLabelFromNode(viewItem, node, parentComponent, ref components);
                    return;
                default:
                    throw new Exception($"Unknown ViewItem type {viewItem.Type.ToString()}");
            }
            #pragma warning restore FS9999 // ItemType is marked for removal as we move to the new viewitem, the new viewitems are ItemTypes2
        }

        /// <summary>
        /// Builds a field component for an attribute view item. After the guards it sets the target
        /// and data address, then picks a data source and display from the item. Related attributes
        /// get a lookup filter and a dropdown or text field; dataset attributes get their dataset
        /// and a list, dropdown or text display. UI and permission flags are collected along the
        /// way and written at the end, followed by this item's scripts and its registration for
        /// translations.
        /// </summary>
        private void processViewItemAttributeFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            IViewItemAttribute viewItemAttribute = viewItem.Attribute;
            // The guards throw on a missing typed item, attribute or class. Their messages name
            // the IDs involved.
            Guard.VerifyArgumentNotNull(viewItemAttribute, "viewItemAttribute", $"Cannot cast ViewItem {viewItem.ItemName}({viewItem.ID}) to ViewItem attribute");
            Guard.VerifyArgumentNotNull(viewItemAttribute.Attribute, "attribute", $"Attribute cannot be found for ViewItem {viewItemAttribute.ItemName}({viewItemAttribute.ID})");
            Guard.VerifyArgumentNotNull(viewItemAttribute.Attribute.Class, "class", $"Class with ID {viewItemAttribute.Attribute.ClassID} cannot be found for Attribute {viewItemAttribute.Attribute.Name}({viewItemAttribute.Attribute.ID}) referenced by ViewItem {viewItemAttribute.ItemName}({viewItemAttribute.ID})");

            StructComp viewItemComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeFieldDefinition, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            viewItemComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));
            // The element's NAME attribute, when present, wins over the item's ItemName.
            viewItemComponent.Name = this.processNodeAttributesForName(node.Attributes, viewItem.ItemName);

            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                viewItemComponent.SetPropertyRange(commonViewItemProperties);
            }

            long uiFlags = 0;
            long permFlags = 0;

            // The component targets the attachment named by LastAttributeID, and the full data
            // address is kept alongside it.
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceAttachment), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, viewItemAttribute.LastAttributeID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataAddress, viewItemAttribute.DataAddress, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            // These flags copy the item's settings one for one. ShowPreview from IsReadOnly may be
            // overridden below for related and dataset attributes.
            uiFlags.SetFlag(ComponentUIFlags.ShowPreview, viewItemAttribute.IsReadOnly);
            uiFlags.SetFlag(ComponentUIFlags.ShowRequireGroupNotification, viewItemAttribute.IsRequired);
            uiFlags.SetFlag(ComponentUIFlags.ShowLabelLeft, viewItemAttribute.IsShowLabel);           
            uiFlags.SetFlag(ComponentUIFlags.ShowMultLines, viewItemAttribute.IsMultiLine);
            uiFlags.SetFlag(ComponentUIFlags.ShowAutoCompleteExtension, viewItemAttribute.IsMutliAttributeAutocomplete);
            uiFlags.SetFlag(ComponentUIFlags.ShowPlaceholder, viewItemAttribute.IsDisplayPlaceholder);
            permFlags.SetFlag(ComponentPermissionFlags.AllowResize, viewItemAttribute.Resizable); //Both external and non-external have resizeable flag
            // The placeholder text prefers the help text and falls back to the display name.
            if (viewItemAttribute.IsDisplayPlaceholder)
            {
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPlaceholderValue, StringUtils.IsNotNullOrEmpty(viewItemAttribute.HelpText) ? viewItemAttribute.HelpText : viewItemAttribute.DisplayName, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            }

            // A related attribute with a positive LookupFilterID gets that filter as a
            // filter-dataset source. Its display is a dropdown button or a text field, both with
            // DatasetDigit.
            if (viewItemAttribute.IsRelatedAttribute)
            {
                if (viewItemAttribute.LookupFilterID > 0L)
                {
                    viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceFilterDataset), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceValue, Convert.ToInt64(viewItemAttribute.LookupFilterID), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }
                // NOTE (LG):  should we not even process the data set stuff if its is a lookup? is it ok for a lookup to both be a lookup an a filter digit dataset?
                if (viewItemAttribute.DisplayAsDropdown) // This logic is consitant with the v2 designer (not strictly but it is calculated client side)
                {
                    viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayDropDownButton), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }
                else // Is related attribute is true always for relatd attributes
                {
                    viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayTextField), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }

                uiFlags.SetFlag(ComponentUIFlags.ShowMultiValueExtension, true);
                // The new-window icon shows unless the item disables it. Opening in a new window
                // is always allowed for related attributes.
                uiFlags.SetFlag(ComponentUIFlags.ShowNewWindowIcon, !viewItemAttribute.DisableDisplayInNewWindow);
                permFlags.SetFlag(ComponentPermissionFlags.AllowOpeniFrameEmbeddingInNewWindow, true);

                // Non-lookup related attributes always show as preview, and lookups never do. A
                // lookup may create new objects only when its class is not external, either
                // directly or through a class it extends, and creation from the lookup is not
                // disabled.
                if (!viewItemAttribute.IsLookup)
                {
                    uiFlags.SetFlag(ComponentUIFlags.ShowPreview, true);
                }
                else
                {
                    if (viewItemAttribute.Attribute.Class.IsExternal || viewItemAttribute.Attribute.Class.GetExternalClassThatThisExtends(this.DataSourceName) != null)
                    {
                        permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, false);
                    }
                    else
                    {
                        permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, !viewItemAttribute.DisableCreateFromLookup);
                    }
                    uiFlags.SetFlag(ComponentUIFlags.ShowPreview, false);
                }

            }
            else if (viewItemAttribute.IsDataSet && viewItemAttribute.Attribute.DataID > 0)
            {
                // This branch runs only when the attribute is not related, IsDataSet is set and
                // the attribute has a DataID above zero. Otherwise no data source properties are
                // set.
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceDataset), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceValue, Convert.ToInt64(viewItemAttribute.Attribute.DataID), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

                // OmitFromData follows IsNewDatasetBehavior.
                uiFlags.SetFlag(ComponentUIFlags.OmitFromData, viewItemAttribute.IsNewDatasetBehavior);
               
                // ShowFilterDataSetAsFilter gives a text field. Otherwise
                // DatasetDisplayMode.DropDown maps to DisplayListBox, and every other mode maps to
                // DisplayDropDownButton.
                if (viewItemAttribute.ShowFilterDataSetAsFilter)
                {
                    viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayTextField), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }
                else
                {
                    if(viewItemAttribute.DatasetDisplayMode == DatasetDisplayMode.DropDown) // We don't really want to get into the options_list_conversion.js we want to strictly processDatasetScript the viewitems
                    {
                        viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayListBox), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    }
                    else
                    {
                        viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayDropDownButton), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    }
                }

                // Preview here needs read-only and not lookup, and it replaces the plain
                // IsReadOnly value set earlier.
                uiFlags.SetFlag(ComponentUIFlags.ShowPreview, (viewItemAttribute.IsReadOnly && !viewItemAttribute.IsLookup));
                uiFlags.SetFlag(ComponentUIFlags.ShowMultiValueExtension, true);
                uiFlags.SetFlag(ComponentUIFlags.ShowAllowOtherCheckBox, viewItemAttribute.AllowOther);
            }

            // The flags are written once, after all branches, as String-type properties holding
            // the numeric values.
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropUIFlags, uiFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPermFlags, permFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            // Only scripts whose FieldID equals this item's ID are attached, with the same
            // emptiness and IsScriptClearOfNegativeOnes checks as template scripts.
            foreach (IClientScript cs in this._clientScripts.Where(x => x.ScopeType == ScriptScope.ViewItemScripts && x.FieldID == viewItem.ID)) // If there is more code that needs to be converts 'clientscript.js' will be javascript specific
            {
                if (ConvertToVersion3BuilderBase.IsScriptClearOfNegativeOnes(cs) && StringUtils.IsNotNullOrEmpty(cs.ScriptText))
                {
                    viewItemComponent.AddScript(new StructCompScript(this.DataSourceName, cs));
                }
            }

            components.Add(viewItemComponent);

            // Final Processing
            this.addViewItemToObjectNameTranslationDictionary(viewItem, viewItemComponent);
        }        

        /// <summary>
        /// Builds a field component for a document view item. A data address without a dot is
        /// treated as the platform document source, with import, attach and new-window settings. A
        /// dotted address only turns on preview. Document-specific UI and behavior flags are then
        /// added, and all three flag sets are written.
        /// </summary>
        private void processViewItemDocumentFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            IViewItemDocument viewItemDocument = viewItem.Document;
            if (viewItemDocument == null)
            {
                throw new Exception($"Cannot cast ViewItem {viewItem.ItemName}({viewItem.ID}) to ViewItem document");
            }

            StructComp viewItemComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeFieldDefinition, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            viewItemComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));
            // This component is added to the list before its properties are set, unlike in the
            // attribute builder.
            components.Add(viewItemComponent);

            viewItemComponent.Name = this.processNodeAttributesForName(node.Attributes, viewItem.ItemName);

            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                viewItemComponent.SetPropertyRange(commonViewItemProperties);
            }

            long uiFlags = 0;
            long permFlags = 0;
            long behaviorFlags = 0;

            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceAttachment), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, viewItemDocument.LastAttributeID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataAddress, viewItemDocument.DataAddress, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            // IndexOf returns -1 for a single-segment address; dotted addresses take the else
            // branch.
            if (viewItemDocument.DataAddress.IndexOf('.') == -1)
            {
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourcePlatform), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                // AttachFromSource 0 is stored as 2 and 1 stays 1; any other value passes through
                // unchanged. Example: 0 gives 2 and 3 gives 3.
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceValue, viewItemDocument.AttachFromSource == 0L ? 2L : (viewItemDocument.AttachFromSource == 1L ? 1L : viewItemDocument.AttachFromSource), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                uiFlags.SetFlag(ComponentUIFlags.ShowLabelLeft, viewItemDocument.IsShowLabel);
                permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, viewItemDocument.IsAllowImport);
                permFlags.SetFlag(ComponentPermissionFlags.AllowAttach, viewItemDocument.IsAllowAttach);
                permFlags.SetFlag(ComponentPermissionFlags.AllowOpeniFrameEmbeddingInNewWindow, viewItemDocument.ViewType == DocumentViewType.Native); // Native Documents (New Window is set) Doc viewer / documents is not set (in-line iframe), This flag is shared with the iframe, hence since we only supports the in-line iframe embedding the use of the boolean is shared
                // DatasetDigit and DisplayDropDownButton are combined and set together in one
                // call.
                behaviorFlags.SetFlag(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayDropDownButton, true);
                uiFlags.SetFlag(ComponentUIFlags.ShowMultiValueExtension, true); // No UI Flag (This enum value desginates from deafults True: either link icon or delete icon)
            }
            else
            {
                uiFlags.SetFlag(ComponentUIFlags.ShowPreview, true);                
            }

            uiFlags.SetFlag(ComponentUIFlags.ReverseAttachmentList, viewItemDocument.IsAutoDisplay); // Display all related documents
            behaviorFlags.SetFlag(ComponentFieldBehaviors.DisplayViewerExtensionOptions, viewItemDocument.ViewType == DocumentViewType.OpenWithNativeViewer); // documents

            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropUIFlags, uiFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPermFlags, permFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, behaviorFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            foreach (IClientScript cs in this._clientScripts.Where(x => x.ScopeType == ScriptScope.ViewItemScripts && x.FieldID == viewItem.ID)) // If there is more code that needs to be converts 'clientscript.js' will be javascript specific
            {
                if (ConvertToVersion3BuilderBase.IsScriptClearOfNegativeOnes(cs) && StringUtils.IsNotNullOrEmpty(cs.ScriptText))
                {
                    viewItemComponent.AddScript(new StructCompScript(this.DataSourceName, cs));
                }
            }

            // Final Processing
            this.addViewItemToObjectNameTranslationDictionary(viewItem, viewItemComponent);
        }

        /// <summary>
        /// Builds a button component. Action buttons target a presentation action by ActionID, and
        /// JavaScript buttons carry this item's client scripts instead. Any other mode gets
        /// neither, and no flag properties are set for buttons.
        /// </summary>
        private void processViewItemButtonFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            IViewItemButton viewItemButton = viewItem.Button;
            if (viewItemButton == null)
            {
                throw new Exception($"Cannot cast ViewItem {viewItem.ItemName}({viewItem.ID}) to ViewItem button");
            }

            StructComp viewItemComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeButton, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            viewItemComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));
            components.Add(viewItemComponent);

            viewItemComponent.Name = this.processNodeAttributesForName(node.Attributes, viewItem.ItemName);

            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                viewItemComponent.SetPropertyRange(commonViewItemProperties);
            }

            if (viewItemButton.Mode == ButtonMode.Action)
            {
                // The target is a presentation action, identified by the button's ActionID.
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourcePresentationAction), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                viewItemComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, viewItemButton.ActionID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            }
            else if(viewItemButton.Mode == ButtonMode.JavaScript)
            {
                foreach (IClientScript cs in this._clientScripts.Where(x => x.ScopeType == ScriptScope.ViewItemScripts && x.FieldID == viewItem.ID))
                {
                    if (ConvertToVersion3BuilderBase.IsScriptClearOfNegativeOnes(cs) && StringUtils.IsNotNullOrEmpty(cs.ScriptText))
                    {
                        viewItemComponent.AddScript(new StructCompScript(this.DataSourceName, cs));
                    }
                }
            }

            // Final Processing
            this.addViewItemToObjectNameTranslationDictionary(viewItem, viewItemComponent);
        }

        /// <summary>
        /// Builds a filter component for a filter view item, with a columns data presenter child
        /// and one column per editable column. The filter record and its class are loaded and
        /// guarded first. Permissions depend on whether the filter's class is external. For
        /// associations and add-to-list filters it also sets the add-list data source and the two
        /// association side properties.
        /// </summary>
        private void processViewItemFilterFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            // The class provider resolves classes by ID: the filter's class, the associated child
            // class and the view's own class.
            Meldanix.WorkView.Providers.IClassProvider classProvider = this._dataObjectHelper.ProviderAccess.ClassProvider;
            IV2ViewItemFilter viewItemFilter = viewItem.Filter;
            Guard.VerifyArgumentNotNull(viewItemFilter, "filter", $"Cannot cast ViewItem {viewItem.ItemName}({viewItem.ID}) to ViewItem filter");

            // A missing filter or class throws here, before any component is created.
            IFilter filter = this._dataAccess.GetFilter(this.DataSourceName, viewItemFilter.FilterID);
            Guard.VerifyArgumentNotNull(filter, "viewItemFilterDataProvider", $"Cannot locate filter with ID {viewItemFilter.FilterID} referenced by version 2 view item filter with ID {viewItemFilter.ID}");
            IClass viewItemOpenObjectsClass = classProvider.FromID(this.DataSourceName, filter.ClassID);
            Guard.VerifyArgumentNotNull(viewItemOpenObjectsClass, "wvClass", $"Cannot locate class with ID {filter.ClassID} referenced by version 2 view item filter with ID {viewItemFilter.ID}");

            StructComp filterComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeFilter, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            filterComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));
            filterComponent.Name = this.processNodeAttributesForName(node.Attributes, viewItem.ItemName);

            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                filterComponent.SetPropertyRange(commonViewItemProperties);
            }

            long uiFlags = 0;
            long permFlags = 0;

            // Filters always show their label on the left.
            uiFlags.SetFlag(ComponentUIFlags.ShowLabelLeft, true);
            uiFlags.SetFlag(ComponentUIFlags.ToggleRowNumbers, viewItemFilter.AllowToggleRowNumbers);
            uiFlags.SetFlag(ComponentUIFlags.IncludeDescendantsInRefresh, viewItemFilter.IsConstrainToParent); // UI Flag is updated to really mean this when components process
            uiFlags.SetFlag(ComponentUIFlags.AutoRefresh, viewItemFilter.IsAutoLoadResults);            
            uiFlags.SetFlag(ComponentUIFlags.EnableEditOnLoad, viewItemFilter.IsEnableEditOnLoad);
            uiFlags.SetFlag(ComponentUIFlags.ToggleAutoRefreshFilters, viewItem.Filter.IsAutoSave);
            permFlags.SetFlag(ComponentPermissionFlags.OverrideFilterListingLimit, viewItemFilter.IsRetrieveAllResults);


            // Need filter class for the following so I moved all of the calculations below.  Core assumes you have verified
            //      the filter that you just pulled with classID that you have one yes.

            if (filter.Class.IsExternal || filter.Class.GetExternalClassThatThisExtends(this.DataSourceName) != null)
            {
                // For an external class, or one that extends an external class, create, delete and
                // inline save are off. Inline save comes back only for an ODBC external class when
                // the session holds update rights, and then it follows IsInlineEdit.
                permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, false);
                permFlags.SetFlag(ComponentPermissionFlags.AllowDelete, false);
                permFlags.SetFlag(ComponentPermissionFlags.AllowInlineSave, false);
                // Access rights are read for the current session on the filter's class, with null
                // as the third argument.
                AccessRight accessRights = this._securityResolver.GetAccessRights(this._session, filter.Class, null);
                if (filter.Class.IsODBCExternal && accessRights.IsFlagSet(AccessRight.AR_Update))
                {
                    permFlags.SetFlag(ComponentPermissionFlags.AllowInlineSave, viewItemFilter.IsInlineEdit);
                }
            }
            else
            {
                // A class that is not external takes the item's own settings. Delete is allowed if
                // either IsDelete or IsRemoveFromList is set.
                permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, viewItemFilter.IsCreate);
                permFlags.SetFlag(ComponentPermissionFlags.AllowDelete, viewItemFilter.IsDelete || viewItemFilter.IsRemoveFromList);
                permFlags.SetFlag(ComponentPermissionFlags.AllowInlineSave, viewItemFilter.IsInlineEdit);
            }
            // Attach needs both IsAddToList and a positive AddListFilterId.
            permFlags.SetFlag(ComponentPermissionFlags.AllowAttach, viewItemFilter.IsAddToList && viewItemFilter.AddListFilterId > 0);
            permFlags.SetFlag(ComponentPermissionFlags.AllowOpeniFrameEmbeddingInNewWindow, viewItemFilter.IsDisplayNewWindow);
            permFlags.SetFlag(ComponentPermissionFlags.AllowPrint, viewItemFilter.IsPrint);
            permFlags.SetFlag(ComponentPermissionFlags.AllowRefresh, viewItemFilter.IsRefresh);
            permFlags.SetFlag(ComponentPermissionFlags.AllowExportToExcel, viewItemFilter.IsExportToExcel);
            // Select-all is the negation of DisableSelectAllCheckBox.
            permFlags.SetFlag(ComponentPermissionFlags.AllowSelectAll, !viewItemFilter.DisableSelectAllCheckBox);
            permFlags.SetFlag(ComponentPermissionFlags.AllowFullScreeniFrameEmbedding, viewItemFilter.IsFullScreen);
            permFlags.SetFlag(ComponentPermissionFlags.AllowResize, viewItemFilter.Resizable);
            permFlags.SetFlag(ComponentPermissionFlags.AllowHideTags, viewItemFilter.IsToggleFiltering);
            permFlags.SetFlag(ComponentPermissionFlags.AllowSaveSearchCriteria, viewItemFilter.IsUserOverrides);

            // Every filter item becomes a browse data presenter whose target is its filter, as a
            // filter dataset.
            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentDataPresenterBehaviors.BrowseDataPresenter), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceFilterDataset), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, Convert.ToInt64(viewItemFilter.FilterID), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            if (viewItemFilter.IsAssociation || viewItemFilter.IsAddToList)
            {
                string chdstringextnetAssociationName = null; 
                string opstringextnetAssociationName = null;

                // A positive AddListFilterId becomes the data source used to pick objects to add.
                if (viewItemFilter.AddListFilterId > 0L)
                {
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceFilterDataset), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceValue, viewItemFilter.AddListFilterId, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }

                // The child class is the class associated with the filter's class for the view's
                // DataSourceID. Each attribute of the filter's class is checked. If its
                // RelatedClassID is among the view class's component classes it names the chd
                // side; else, if it is among the child class's component classes, it names the op
                // side. The loop stops once both are found, and later matches overwrite earlier
                // ones until then.
                if (viewItemFilter.IsAssociation)
                {
                    long childClassID = viewItemOpenObjectsClass.GetAssociatedClassId(this._view.DataSourceID);
                    IClass childClass = classProvider.FromID(this.DataSourceName, childClassID);
                    Guard.VerifyArgumentNotNull(childClass, "otherSideOfAssociationClass", $"Cannot find Class with ID {childClassID} referenced by filter ViewItem {viewItem.ItemName}({viewItem.ID}).");
                    IClass openObjectsClass = classProvider.FromID(this.DataSourceName, this._view.DataSourceID);
                    Guard.VerifyArgumentNotNull(openObjectsClass, "openObjectsClass", $"Cannot find Class with ID {this._view.DataSourceID} referenced by filter ViewItem {viewItem.ItemName}({viewItem.ID}).");

                    foreach (IAttribute attribute in filter.Class.Attributes)
                    {
                        if (openObjectsClass.ComponentClasses.Any(o => o.ID == attribute.RelatedClassID))
                        {
                            chdstringextnetAssociationName = attribute.ID.ToString();
                        }
                        else if (childClass.ComponentClasses.Any(o => o.ID == attribute.RelatedClassID))
                        {
                            opstringextnetAssociationName = attribute.ID.ToString();
                        }
                        if(StringUtils.IsNotNullOrEmpty(chdstringextnetAssociationName) && StringUtils.IsNotNullOrEmpty(opstringextnetAssociationName))
                        {
                            break;
                        }
                    }
                }

                // Explicit dotted addresses override the scanned attribute IDs, unless they are
                // empty or the string "0".
                if (StringUtils.IsNotNullOrEmpty(viewItemFilter.SourceDottedAddress) && !viewItemFilter.SourceDottedAddress.Equals("0"))
                {
                    chdstringextnetAssociationName = viewItemFilter.SourceDottedAddress;
                }
                if (StringUtils.IsNotNullOrEmpty(viewItemFilter.LinkedDottedAddress) && !viewItemFilter.LinkedDottedAddress.Equals("0"))
                {
                    opstringextnetAssociationName = viewItemFilter.LinkedDottedAddress;
                }

                // Each side is set only when a value was found, so either one may be missing.
                if (StringUtils.IsNotNullOrEmpty(chdstringextnetAssociationName))
                {
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropAssociationChdSideInfo, chdstringextnetAssociationName, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }
                if (StringUtils.IsNotNullOrEmpty(opstringextnetAssociationName))
                {
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropAssociationOpSideInfo, opstringextnetAssociationName, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }
            }           
            // End of section that uses file.class property

            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropUIFlags, uiFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPermFlags, permFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            // Added before the presenter and its columns, so the parent precedes them in the list.
            components.Add(filterComponent);

            // Setup specific data presenter properties
            StructComp columnsDataPresenter = new StructComp(this.DataSourceName, ComponentType.ComponentTypeColumnsDataPresenter, filterComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            // The presenter has no element of its own, so its name is built from the component
            // type name through GetNameAndEnsureItIsUnique.
            columnsDataPresenter.Name = GetNameAndEnsureItIsUnique(ComponentType.ComponentTypeColumnsDataPresenter.ToString());
            components.Add(columnsDataPresenter);

            // A null EditableColList yields a presenter with no columns.
            if (viewItemFilter.EditableColList != null)
            {
                foreach (IViewItemFilterColumn column in viewItemFilter.EditableColList)
                {
                    this.processViewItemEditableFilterColumn(column, columnsDataPresenter, ref components);
                }
            }

            foreach (IClientScript cs in this._clientScripts.Where(x => x.ScopeType == ScriptScope.ViewItemScripts && x.FieldID == viewItem.ID))
            {
                if (ConvertToVersion3BuilderBase.IsScriptClearOfNegativeOnes(cs) && StringUtils.IsNotNullOrEmpty(cs.ScriptText))
                {
                    filterComponent.AddScript(new StructCompScript(this.DataSourceName, cs));
                }
            }

            // Final Processing
            this.addViewItemToObjectNameTranslationDictionary(viewItem, filterComponent);
        }

        /// <summary>
        /// Builds one column component under the columns data presenter from an editable filter
        /// column. DataAddress decides the source: a dotted address uses its last segment as the ID
        /// and may use a lookup filter, while an undotted one is an attribute ID whose type and
        /// dataset decide the display. col.Flags bits are read as follows: 0x1 read-only, 0x2
        /// required notification, 0x4 no create, 0x8 text field for filter datasets, 0x10
        /// autocomplete.
        /// </summary>
        private void processViewItemEditableFilterColumn(IViewItemFilterColumn col, StructComp parentComponent, ref List<StructComp> components)
        {
            long uiFlags = 0;
            long permFlags = 0;

            bool isDotNotation = col.DataAddress.IndexOf('.') > -1;
            // Example: "12.345" gives 345 and "678" gives 678. Convert.ToInt64 throws
            // FormatException if the segment is not a number.
            long attributeOrFilterID = isDotNotation ? Convert.ToInt64(col.DataAddress.Remove(0, col.DataAddress.LastIndexOf('.') + 1)) : Convert.ToInt64(col.DataAddress);
            // Example: Flags 0x13 means read-only (0x1), required notification (0x2) and
            // autocomplete (0x10).
            bool isReadOnly = (((int)col.Flags & 0x1) == 0x1);

            StructComp fieldDefComp = new StructComp(this.DataSourceName, ComponentType.ComponentTypeColumn, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            // Columns have no element, so the name comes from the component type through
            // GetNameAndEnsureItIsUnique.
            fieldDefComp.Name = GetNameAndEnsureItIsUnique(ComponentType.ComponentTypeColumn.ToString());
            fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceAttachment), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, attributeOrFilterID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataAddress, col.DataAddress, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            // A dotted address with a positive FilterID becomes a filter-dataset lookup shown as a
            // text field. Without a filter, the column is forced read-only.
            if (isDotNotation)
            {
                if (col.FilterID > 0L)
                {
                    IFilter filter = this._dataAccess.GetFilter(this.DataSourceName, col.FilterID);
                    if (filter == null)
                    {
                        throw new Exception($"Cannot find filter with ID {col.FilterID}");
                    }
                    fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourceFilterDataset), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropDataSourceValue, col.FilterID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayTextField), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

                    if (filter.Class.IsExternal || filter.Class.GetExternalClassThatThisExtends(this.DataSourceName) != null)
                    {
                        permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, false);
                    }
                    else
                    {
                        // Create is allowed unless bit 0x4 is set, and never for external classes.
                        permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, !(((int)col.Flags & 0x4) == 0x4));
                    }
                }
                else
                {
                    isReadOnly = true;
                }
            }
            else
            {
                // An undotted address is an attribute ID, and a missing attribute throws.
                // Long-text reference types get a text area. Attributes with a dataset get a text
                // field when it is a filter dataset and bit 0x8 is set, and a dropdown button
                // otherwise. Other attributes get no behavior flags.
                IAttribute attribute = this._dataAccess.GetAttribute(this.DataSourceName, attributeOrFilterID);
                if (attribute == null)
                {
                    throw new Exception("Cannot find attribute with DataAddress " + col.DataAddress);
                }
                if (attribute.Type == AttributeType.ILongTextReferenceCreateNew || attribute.Type == AttributeType.LongTextReferenceCreateNew)
                {
                    fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetTextArea), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }
                else if (attribute.DataID > 0L)
                {
                    IDataSet dataSet = this._dataObjectHelper.ProviderAccess.DataSetProvider.FromID(this.DataSourceName, attribute.DataID);
                    if (dataSet == null)
                    {
                        throw new Exception($"Cannot find dataset with ID {attribute.DataID}");
                    }

                    if (dataSet.IsFilterDataSet && (((int)col.Flags & 0x8) == 0x8))
                    {
                        fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayTextField), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    }
                    else
                    {
                        fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentFieldBehaviors.DatasetDigit | ComponentFieldBehaviors.DisplayDropDownButton), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    }
                }
            }
            uiFlags.SetFlag(ComponentUIFlags.ShowAutoCompleteExtension, ((int)col.Flags & 0x10) == 0x10);
            // ShowPreview follows isReadOnly, which comes from bit 0x1 or was forced true for a
            // dotted address without a filter.
            uiFlags.SetFlag(ComponentUIFlags.ShowPreview, isReadOnly);
            uiFlags.SetFlag(ComponentUIFlags.ShowRequireGroupNotification, (((int)col.Flags & 0x2) == 0x2));
            fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropUIFlags, uiFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            fieldDefComp.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPermFlags, permFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));

            components.Add(fieldDefComp);
        }

        /// <summary>
        /// Builds a folder view item as a filter component with a link-hierarchy presenter on the
        /// platform data source. Create, delete, refresh and attach are always allowed, and only
        /// resize follows the item.
        /// </summary>
        private void processViewItemFolderFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            IViewItemFolder viewItemFolder = viewItem.Folder;
            if (viewItemFolder == null)
            {
                throw new Exception($"Cannot cast ViewItem {viewItem.ItemName}({viewItem.ID}) to ViewItem folder");
            }

            StructComp filterComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeFilter, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            filterComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));
            filterComponent.Name = this.processNodeAttributesForName(node.Attributes, viewItem.ItemName);

            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                filterComponent.SetPropertyRange(commonViewItemProperties);
            }

            long uiFlags = 0;
            long permFlags = 0;

            uiFlags.SetFlag(ComponentUIFlags.ShowLabelLeft, true);

            permFlags.SetFlag(ComponentPermissionFlags.AllowCreate, true); // Where I expect this to be set
            permFlags.SetFlag(ComponentPermissionFlags.AllowDelete, true); // Where I expect this to be set
            permFlags.SetFlag(ComponentPermissionFlags.AllowRefresh, true);
            permFlags.SetFlag(ComponentPermissionFlags.AllowAttach, true);
            permFlags.SetFlag(ComponentPermissionFlags.AllowResize, viewItemFolder.Resizable);

            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropBehaviorFlags, Convert.ToInt64(ComponentDataPresenterBehaviors.LinkHierarchyDataPresenter), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetType, Convert.ToInt64(ComponentDataSourceType.ComponentDataSourcePlatform), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            // Object maps to the Locations stock folder, Application to the application
            // installation folder, and Global to the item's own FolderID. Any other folder type
            // sets no target ID.
            switch (viewItemFolder.FolderType)
            {
                case FolderType.Object:
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, Convert.ToInt64(StockDocFolder.Locations), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    break;
                case FolderType.Application:
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, Convert.ToInt64(StockDocFolder.ApplicationInstallationFolder), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    break;
                case FolderType.Global:
                    filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropCompTargetID, viewItemFolder.FolderID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                    break;
            }

            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropUIFlags, uiFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            filterComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropPermFlags, permFlags, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            components.Add(filterComponent);

            // Final Processing
            this.addViewItemToObjectNameTranslationDictionary(viewItem, filterComponent);
        }

        /// <summary>
        /// Builds a hyperlink from a view item. Styles come from the element and then from the
        /// item's style rows. The visible text is the longer of the element text and the item's
        /// DisplayName, and the item's Url becomes the resource location hyperlinksourceurl. Empty
        /// text throws.
        /// </summary>
        private void processViewItemHyperlinkFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            StructComp hyperlinkComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeHyperlink, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            // Element styles are applied here; the item's style rows are added after the name is
            // set.
            hyperlinkComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));

            IViewItemHyperlink viewItemHyperlink = viewItem.Hyperlink;
            if (viewItemHyperlink == null)
            {
                throw new Exception($"Cannot cast ViewItem {viewItem.ItemName}({viewItem.ID}) to ViewItem hyperlink");
            }

            // Unlike the other view-item builders, the fallback name is the component type name
            // rather than ItemName.
            hyperlinkComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeHyperlink.ToString());
            hyperlinkComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));


            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                hyperlinkComponent.SetPropertyRange(commonViewItemProperties);
            }

            if (hyperlinkComponent.Properties.FirstOrDefault(x => x.ComponentPropertyType == ComponentProperty.ComponentPropHelpText) == null) // LG: Normally on items that are processed from ViewItem objects the help text gets added via the SetCommonProperties call but since hyperlink has to manually process the filelocation we also process the helptext due to the way everything is laid out.
            {
                addHelpTextFromElementIfAvailable(node, hyperlinkComponent);
            }

            string text = node.InnerText;
            // Example: element text "Go" and DisplayName "Open site" give "Open site". If
            // DisplayName is null or not longer, the element text is kept.
            if (viewItemHyperlink.DisplayName != null && viewItemHyperlink.DisplayName.Length > text.Length)
            {
                text = viewItemHyperlink.DisplayName;
            }

            if (StringUtils.IsNotNullOrEmpty(text))
            {
                // Blanks at the ends become padding styles and the trimmed text becomes Name. The
                // common properties skip Name for hyperlinks, so this is the only Name set.
                processDisplayNameForPadding(hyperlinkComponent, text);
            }
            else
            {
                throw new Exception($"View {this._view.DisplayName} with ID {this._view.ID} contains an empty ViewItem ({viewItemHyperlink.ID}) hyperlink.");
            }

            hyperlinkComponent.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropFileLocation, viewItemHyperlink.Url, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Resource, "hyperlinksourceurl"));
            
            // Final Processing
            components.Add(hyperlinkComponent);
            this.addViewItemToObjectNameTranslationDictionary(viewItem, hyperlinkComponent);
        }

        /// <summary>
        /// Builds a label tied to a view item. Text over 255 characters becomes a snippet, which
        /// skips the view-item styles, the common properties and the translation registration.
        /// Otherwise the label text is the longer of the element text and DisplayName, and it goes
        /// through the padding logic.
        /// </summary>
        private void processViewItemLabelFromNode(IV2ViewItem viewItem, HtmlNode node, StructComp parentComponent, ref List<StructComp> components)
        {
            string labelValue = node.InnerText;
            // The length is measured on the element text alone, before DisplayName is considered.
            // Empty element text skips the snippet check.
            if (StringUtils.IsNotNullOrEmpty(labelValue) && labelValue.Length > 255)
            {
                this.processSnippetFromLabelNode(node, parentComponent, ref components);
                return;
            }

            StructComp labelComponent = new StructComp(this.DataSourceName, ComponentType.ComponentTypeLabel, parentComponent, this._helperObjectFactory, this._descriptionServicePrivate);
            labelComponent.SetStyleRange(this.processNodeStyles(node.Attributes["style"]));
            labelComponent.Name = this.processNodeAttributesForName(node.Attributes, ComponentType.ComponentTypeLabel.ToString());

            // When reached from processViewItemFromNode, viewItem is never null, because that
            // method switches on its type first.
            if (viewItem != null)
            {
                labelComponent.SetStyleRange(this.processViewItemNodeStyles(viewItem));
                // Example: element text "Total" and DisplayName "Grand total" give "Grand total".
                if (viewItem.DisplayName != null && viewItem.DisplayName.Length > labelValue.Length)
                {
                    labelValue = viewItem.DisplayName;
                }
            }

            this.processDisplayNameForPadding(labelComponent, labelValue); // Helper function to trim and set padding amount after trim for the label

            // The common properties add help text and SequenceID only. The Name set just above
            // stays, because labels are excluded from the common Name.
            IEnumerable<StructCompProp> commonViewItemProperties = this.processCommonViewItemProperties(viewItem, parentComponent);
            if (commonViewItemProperties != null)
            {
                labelComponent.SetPropertyRange(commonViewItemProperties);
            }

            StructCompProp structCompProp = this.processNodeClass(node.Attributes["class"], "dranerel_wv_label");
            if (structCompProp != null)
            {
                labelComponent.SetProperty(structCompProp);
            }

            // Final Processing
            components.Add(labelComponent);
            this.addViewItemToObjectNameTranslationDictionary(viewItem, labelComponent);
        }

        /// <summary>
        /// Collects the properties shared by view-item components. Name comes from DisplayName,
        /// except for labels and hyperlinks, which set Name themselves, and except when DisplayName
        /// is empty. Help text is added when present. Returns an empty list, not null, when
        /// viewItem is null.
        /// </summary>
        private IEnumerable<StructCompProp> processCommonViewItemProperties(IV2ViewItem viewItem, StructComp parentComponent)
        {
            List<StructCompProp> retVal = new List<StructCompProp>();
            
            if (viewItem != null)
            {
                if (viewItem.Type != ItemType.Label && viewItem.Type != ItemType.Hyperlink && StringUtils.IsNotNullOrEmpty(viewItem.DisplayName)) // Label does not want 'name' property, hyperlink want's to do its own processing first (hace to consider padding etc for now on the actual end name)
                {
                    retVal.Add(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropName, viewItem.DisplayName, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
                }

                if (StringUtils.IsNotNullOrEmpty(viewItem.HelpText))
                {
                    // Setting the helptext for each component, is the best we can do, since Web Viewer impl will create a toolip manager for each item, sharing it, will create the need for optimizations that are not worth doing
                    retVal.Add(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropHelpText, viewItem.HelpText, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Description));
                }
                // SequenceID is added for every view item, even when the other two properties are
                // not.
                retVal.Add(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropSequenceID, viewItem.SequenceID, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
            }

            return retVal;
        }

        /// <summary>
        /// Walks child nodes in document order through the dispatcher, skipping text, comments and
        /// nulls. A null or empty collection does nothing.
        /// </summary>
        private void processNodeChildren(HtmlNodeCollection childNodes, StructComp parentComponent, ref List<StructComp> components)
        {
            if (childNodes != null && childNodes.Count > 0)
            {
                foreach (HtmlNode childNode in childNodes)
                {
                    if (this.ignoreNodeType(childNode))
                    {
                        continue;
                    }

                    this.ProcessVersion2TemplateNode(childNode, parentComponent, ref components);                    
                }
            }
        }

        /// <summary>
        /// Text nodes are skipped wherever the walk uses this check, so loose text between elements
        /// is dropped. Only text inside a handled element such as SPAN or A is read, through
        /// InnerText.
        /// </summary>
        private bool ignoreNodeType(HtmlNode node)
        {
            return node == null || node.NodeType == HtmlNodeType.Comment || node.NodeType == HtmlNodeType.Text;
        }

        /// <summary>
        /// Uses the element's NAME attribute when it has a non-blank value, and otherwise the given
        /// default. Both go through GetNameAndEnsureItIsUnique.
        /// </summary>
        private string processNodeAttributesForName(HtmlAttributeCollection attributes, string defaultName)
        {
            HtmlAttribute attribute = attributes["NAME"];
            if (attribute != null && !string.IsNullOrWhiteSpace(attribute.Value))
            {
                return GetNameAndEnsureItIsUnique(attribute.Value);
            }

            return GetNameAndEnsureItIsUnique(defaultName);
        }

        /// <summary>
        /// Returns the element's classes minus the base class and every global style name, trimmed,
        /// as an HTMLClasses property. Returns null when there is no class attribute or nothing is
        /// left. Example: "dranerel_wv_label bold note", with a global style "note" and base
        /// "dranerel_wv_label", gives "bold". A null base class removes nothing.
        /// </summary>
        private StructCompProp processNodeClass(HtmlAttribute classAttribute, string baseCSSClass)
        {
            StructCompProp retVal = null;
            if (classAttribute != null)
            {
                // The base class is removed first, then each global style name in turn, each as
                // whole tokens.
                string process = removeAllInstancesOfStringFromString(classAttribute.Value, baseCSSClass);
                if (_globalStyles != null)
                {
                    foreach (IGlobalStyle style in _globalStyles)
                    {
                        process = removeAllInstancesOfStringFromString(process, style.Style);
                    }
                }

                if (!string.IsNullOrWhiteSpace(process))
                {
                    retVal = new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropHTMLClasses, process.Trim(), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Removes whole space-separated tokens equal to stringToRemove, ignoring case. The
        /// substring check is only a gate: once it passes, the string is re-split and rejoined, so
        /// spacing is normalized even if no token matched. Example: removing "center" from
        /// "centered  left" leaves "centered left". If the gate fails, or stringToRemove is empty,
        /// the input is returned unchanged.
        /// </summary>
        private string removeAllInstancesOfStringFromString(string stringToProcess, string stringToRemove)
        {
            if (StringUtils.IsNotNullOrEmpty(stringToRemove) && StringUtils.Contains(stringToProcess, stringToRemove, StringComparison.InvariantCultureIgnoreCase))
            {
                string[] array = stringToProcess.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                stringToProcess = string.Empty; // We need to explicty set string empty since theere may be no other matches
                foreach (string s in array)
                {
                    if (!s.Equals(stringToRemove, StringComparison.InvariantCultureIgnoreCase))
                    {
                        stringToProcess += s + " ";
                    }
                }
                // TrimEnd with an empty array trims trailing white-space, here the single space
                // left after the last kept token.
                stringToProcess = stringToProcess.TrimEnd(Array.Empty<char>());
            }

            return stringToProcess;
        }

        /// <summary>
        /// Turns leading and trailing blanks of a display name into padding-left and padding-right
        /// styles, then sets the trimmed text as the Name property. A null or empty name gives no
        /// padding and an empty Name. A name of three spaces counts 3 on both sides, so it gets 3ex
        /// padding on the left and on the right.
        /// </summary>
        private void processDisplayNameForPadding(StructComp component, string displayName)
        {
            if (StringUtils.IsNullOrEmpty(displayName))
            {
                displayName = string.Empty;
            }

            // Only the space character counts as a blank in the counts below; tabs and other
            // white-space are not counted.
            string displayNameWithowtTrimmingNbspInMiddle = displayName.Replace("&nbsp;", " ");

            // Leading and trailing blanks become padding in ex units, one ex per blank. For
            // example, "&nbsp;&nbsp;Name " becomes "  Name ", which gives 2 leading and 1 trailing
            // blank, so padding-left is 2ex and padding-right is 1ex. Each "&nbsp;" is replaced
            // before counting so it counts as one character and not six.
            long CountedCharacterDifferenceBeginningOfString = displayNameWithowtTrimmingNbspInMiddle.Length - displayNameWithowtTrimmingNbspInMiddle.TrimStart(' ').Length;
            long CountedCharacterDifferencenEndOfString = displayNameWithowtTrimmingNbspInMiddle.Length - displayNameWithowtTrimmingNbspInMiddle.TrimEnd(' ').Length;

            if (CountedCharacterDifferenceBeginningOfString > 0)
            {
                component.SetStyle(new StructCompStyle(this.DataSourceName, "padding-left", string.Format("{0}ex", CountedCharacterDifferenceBeginningOfString)));
            }

            if (CountedCharacterDifferencenEndOfString > 0)
            {
                component.SetStyle(new StructCompStyle(this.DataSourceName, "padding-right", string.Format("{0}ex", CountedCharacterDifferencenEndOfString)));
            }

            // The padding is already measured, so this step only shapes the visible text. Trim
            // removes real blanks, and the loops below strip "&nbsp;" entities from the ends,
            // which Trim does not touch.
            displayName = displayName.Trim(); // At this point this only trims normal spaces, but not the '&nbsp;' 

            // Each pass removes one leading "&nbsp;" (6 characters) and trims again, so a mix like
            // "&nbsp; &nbsp;Name" is cleared in two passes. An "&nbsp;" in the middle of the text
            // is kept.
            while (displayName.StartsWith("&nbsp;", StringComparison.InvariantCultureIgnoreCase))
            {
                displayName = displayName.Remove(0, 6).Trim(); // Remove the length of the string of '&nbsp;' ignoring case and also trim the likely spaces that are right after it.  On second pass this executes a little later because after we remove an '&nbsp;\s' there may be another pattern that does over trim (add less Percentage sign as padding)
            }

            // This is the trailing counterpart of the loop above. LastIndexOf and EndsWith both
            // ignore case, so the loop condition and the removal index agree for any casing of
            // "&nbsp;".
            while (displayName.EndsWith("&nbsp;", StringComparison.InvariantCultureIgnoreCase))
            {
                displayName = displayName.Remove(displayName.LastIndexOf("&nbsp;", StringComparison.InvariantCultureIgnoreCase), 6).Trim(); // Remove the length of the string of '&nbsp;' ignoring case and also trim the likely spaces that are right after it.  On second pass this executes a little later because after we remove an '&nbsp;\s' there may be another pattern that does over trim (add less Percentage sign as padding)
            }

            // After we have received the space amount tack it ion the css rule if applicable

            component.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropName, displayName.Trim(), this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
        }

        /// <summary>
        /// Parses an inline style attribute into name and value pairs. It splits on ';', keeps
        /// entries that contain ':', lowercases the trimmed name with the current culture and trims
        /// the value. Example: "Color: Red; ;width:10px" gives color=Red and width=10px. A missing
        /// or blank attribute gives an empty list.
        /// </summary>
        private List<StructCompStyle> processNodeStyles(HtmlAttribute styleAttribute)
        {
            List<StructCompStyle> retVal = new List<StructCompStyle>();
            if (styleAttribute != null && !string.IsNullOrWhiteSpace(styleAttribute.Value))
            {
                string[] styles = styleAttribute.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string style in styles)
                {
                    if (!string.IsNullOrWhiteSpace(style))
                    {
                        if (style.IndexOf(':') > -1) // Make sure there is a ':' then split
                        {
                            string[] rule = style.Split(new[] { ':' });
                            if (rule.Length > 1)
                            {
                                retVal.Add(new StructCompStyle(this.DataSourceName, StringUtils.ToLowerCurrentCulture(rule[0].Trim()), rule[1].Trim()));
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the style rows stored for this view item, with names lowercased the same way as
        /// inline styles. It reads _styles, which is loaded only for views that are not
        /// redirections.
        /// </summary>
        private List<StructCompStyle> processViewItemNodeStyles(IV2ViewItem viewItem)
        {
            List<StructCompStyle> retVal = new List<StructCompStyle>();
            
            foreach (IStyle style in this._styles.Where(x => x.ViewItemID == viewItem.ID))
            {
                retVal.Add(new StructCompStyle(this.DataSourceName, StringUtils.ToLowerCurrentCulture(style.Name.Trim()), style.Value.Trim()));
            }

            return retVal;
        }

        /// <summary>
        /// Attaches each export-translate row of this view to the component registered for its
        /// keynum; rows for unregistered IDs are ignored. It only sees items that the walk has
        /// already converted.
        /// </summary>
        private void processObjectNameTranslationEntries()
        {
            foreach (exporttranslate tranlation in this._dataAccess.GetExportTranslateItemsForViewItems(this.DataSourceName, this._view.ID))
            {
                if (this._viewItemID2StructComp.ContainsKey(tranlation.keynum))
                {
                    this._viewItemID2StructComp[tranlation.keynum].ExportTranslateItems.Add(tranlation);
                }
            }
        }

        /// <summary>
        /// Registers the first component built for a view-item ID. A repeated ID throws when
        /// _doctorMode is SaveChanges and is otherwise ignored, so the first component keeps the
        /// translation rows.
        /// </summary>
        private void addViewItemToObjectNameTranslationDictionary(IViewItem viewItem, StructComp component)
        {
            if (this._viewItemID2StructComp.ContainsKey(viewItem.ID))
            {
                // For some reason user has dupliate viewitems, this related to Duplicate ViewItems when using copy and paste with clipboard using samve view
                if (_doctorMode == WorkViewDoctorMode.SaveChanges)
                {
                    throw new Exception($"Another ViewItem with ID {viewItem.ID} has already been added to the collection.");
                }
                return;
            }

            this._viewItemID2StructComp.Add(viewItem.ID, component);
        }

        /// <summary>
        /// A non-empty title attribute becomes a Description-type help text property.
        /// </summary>
        private void addHelpTextFromElementIfAvailable(HtmlNode node, StructComp component)
        {
            HtmlAttribute attribute = node.Attributes["title"];
            if (attribute != null && StringUtils.IsNotNullOrEmpty(attribute.Value))
            {
                component.SetProperty(new StructCompProp(this.DataSourceName, ComponentProperty.ComponentPropHelpText, attribute.Value, this._helperObjectFactory, this._descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.Description));
            }
        }

        /// <summary>
        /// Treats an HTML boolean attribute as set when it is present with an empty value, with its
        /// own name as the value, or with a value that parses to true. Examples for
        /// allowfullscreen: no value gives true, "allowfullscreen" gives true, "True" gives true,
        /// "false" or "yes" gives false, and an absent attribute gives false.
        /// </summary>
        private bool verifyIfAttributeIsSet(HtmlNode node, string attributeName)
        {
            bool tryParseBool = false;
            HtmlAttribute attribute = node.Attributes[attributeName];
            return attribute != null && (StringUtils.IsNullOrEmpty(attribute.Value) || attribute.Value.Equals(attributeName, StringComparison.InvariantCultureIgnoreCase) ||  (bool.TryParse(attribute.Value, out tryParseBool) && tryParseBool));
        }
    }
}
