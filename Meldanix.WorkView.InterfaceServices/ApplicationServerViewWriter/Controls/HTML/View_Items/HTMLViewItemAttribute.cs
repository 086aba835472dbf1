/*
 * Builds the HTML markup for one screen field bound to an attribute or a document, writing its
 * settings as data- attributes, CSS classes and inline styles on a div. PreRender drives
 * everything. It first resolves the attribute definition. It then adds the data entries, and for
 * attribute items runs at most one of the relationship, calendar or dataset builders plus the
 * masking builder. These builders set the lookup-button fields and the dataset that the input
 * factories read later. Sizing runs next and sets the input height. Last, it picks label plus
 * input, a multiline input, radio buttons or a document picker as the child content.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Inputs;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    internal class HtmlViewItemAttribute : HtmlViewItem
    {
        /// <summary>
        /// Set to true when a relationship cannot be looked up, or when the attribute is transient
        /// or a read-only aggregate target. The input factories OR it with IsReadOnly.
        /// </summary>
        private bool _isForceReadonly;
        /// <summary>
        /// Icon class for the lookup button. While it is null, the input factories add no lookup
        /// button.
        /// </summary>
        private string _buttonClass;
        private string _buttonTitleAttribute;
        /// <summary>
        /// Assigned only by buildDatasetProperties. When it is non-null, PreRender renders dataset
        /// controls or radio buttons.
        /// </summary>
        private IDataSet dataSet;
        /// <summary>
        /// Computed during sizing. The input factories use it only for attribute items; for
        /// document items they pass null.
        /// </summary>
        private string _inputHeight;
        /// <summary>
        /// Resolved at the start of PreRender. Every later step dereferences it, so it must be set
        /// before any of them runs.
        /// </summary>
        private IAttribute _attribute;

        public HtmlViewItemAttribute(IWorkViewScreenSettings settings, IViewItem viewitem) : base(settings, viewitem, "div")
        {
        }

        private IViewItemAttribute ViAttribute => ViewItem as IViewItemAttribute;
        private IViewItemDocument ViDocument => ViewItem as IViewItemDocument;
        /// <summary>
        /// A data address that contains a dot reaches the value through a related object, and its
        /// last segment is the attribute id.
        /// </summary>
        private string DottedAddress => ((IViewItemAttributeBase) ViewItem as IViewItemAttributeBase).DataAddress;

        /// <summary>
        /// When the item is a document, the document's flags decide. Otherwise the attribute item's
        /// flags decide. IsRequired below follows the same rule.
        /// </summary>
        private bool IsReadOnly
        {
            get
            {
                if (ViewItem is IViewItemDocument)
                    return ViDocument.IsReadOnly;

                return ViAttribute.IsReadOnly;
            }
        }

        private bool IsRequired
        {
            get
            {
                if (ViewItem is IViewItemDocument)
                    return ViDocument.IsRequired;

                return ViAttribute.IsRequired;
            }
        }

        private bool IsShowLabel => ((IViewItemAttributeBase) ViewItem as IViewItemAttributeBase).IsShowLabel;

        /// <summary>
        /// Builds a single-line input or a checkbox and links the label to it through label.For, so
        /// the label must already exist. It reads _buttonClass, _buttonTitleAttribute,
        /// _isForceReadonly and _inputHeight, so the builders and sizing must run first.
        /// </summary>
        private HtmlAttributeInput createStandardInputAttribute(HtmlAttributeLabel label)
        {
            var inputType = HTMLEnumerations.InputType.Text;

            if (_attribute.Type == AttributeType.Boolean)
                inputType = HTMLEnumerations.InputType.Checkbox;

            var htmlAttributeInput = new HtmlAttributeInput(ViewItem, inputType, ViDocument != null ? null : _inputHeight);

            // A new GUID on each render gives the label a unique target, even when the same item
            // appears more than once.
            htmlAttributeInput.Input.ID = Guid.NewGuid().ToString();
            htmlAttributeInput.Input.Data.Add("viewitemid", ViewItem.ID.ToString());
            label.For = htmlAttributeInput.Input;

            if (IsReadOnly || _isForceReadonly)
            {
                // A checkbox is disabled instead of made readonly, because the HTML readonly
                // attribute does not stop a checkbox from toggling.
                if (_attribute.Type == AttributeType.Boolean)
                    htmlAttributeInput.Input.Disabled = true;
                else
                    htmlAttributeInput.Input.Readonly = true;
            }

            if (IsRequired)
            {
                htmlAttributeInput.Input.Required = true;
            }

            // The attribute item's placeholder is checked before the document item's, and at most
            // one of the two is applied.
            if (ViAttribute != null && ViAttribute.IsDisplayPlaceholder)
            {
                htmlAttributeInput.Input.Placeholder = ViAttribute.GetPlaceholderText();
            }
            else if (ViDocument != null && ViDocument.IsDisplayPlaceholder)
            {
                htmlAttributeInput.Input.Placeholder = ViDocument.GetPlaceholderText();
            }

            if (_buttonClass != null)
            {
                htmlAttributeInput.LookupButtons.Add(new HtmlAttributeLookupButton(_buttonClass, _buttonTitleAttribute));
            }

            switch (_attribute.Type)
            {
                case AttributeType.ShortTextAttribute:
                {
                    // A DataLen of 0 or less leaves Maxlength unset. For example, DataLen 50 gives
                    // Maxlength 50, while a transient attribute with DataLen 1 gets 4096 instead
                    // of 1.
                    if (_attribute.DataLen > 0)
                    {
                        if (_attribute.IsTransient && (_attribute.DataLen == 1))
                        {
                            htmlAttributeInput.Input.Maxlength = 4096;
                        }
                        else
                        {
                            htmlAttributeInput.Input.Maxlength = Convert.ToInt32(_attribute.DataLen);
                        }
                    }
                }
                    break;
            }

            return htmlAttributeInput;
        }

        /// <summary>
        /// Works the same way as createStandardInputAttribute but produces a multiline input.
        /// Because there is no checkbox case, read-only is always applied as Readonly.
        /// </summary>
        private HtmlAttributeMultilineInput createMultilineAttributeInput(HtmlAttributeLabel label)
        {
            var htmlAttributeInput = new HtmlAttributeMultilineInput(ViewItem, ViDocument != null ? null : _inputHeight);

            htmlAttributeInput.Input.ID = Guid.NewGuid().ToString();
            htmlAttributeInput.Input.Data.Add("viewitemid", ViewItem.ID.ToString());
            label.For = htmlAttributeInput.Input;
            
            if (IsReadOnly || _isForceReadonly)
            {
                htmlAttributeInput.Input.Readonly = true;
            }

            if (IsRequired)
            {
                htmlAttributeInput.Input.Required = true;
            }

            if (ViAttribute != null && ViAttribute.IsDisplayPlaceholder)
            {
                htmlAttributeInput.Input.Placeholder = ViAttribute.GetPlaceholderText();
            }
            else if (ViDocument != null && ViDocument.IsDisplayPlaceholder)
            {
                htmlAttributeInput.Input.Placeholder = ViDocument.GetPlaceholderText();
            }

            if (_buttonClass != null)
            {
                htmlAttributeInput.LookupButtons.Add(new HtmlAttributeLookupButton(_buttonClass, _buttonTitleAttribute));
            }

            switch (_attribute.Type)
            {
                case AttributeType.ShortTextAttribute:
                {
                    if (_attribute.DataLen > 0)
                    {
                        if (_attribute.IsTransient && (_attribute.DataLen == 1))
                        {
                            htmlAttributeInput.Input.Maxlength = 4096;
                        }
                        else
                        {
                            htmlAttributeInput.Input.Maxlength = Convert.ToInt32(_attribute.DataLen);
                        }
                    }
                }
                    break;
            }

            return htmlAttributeInput;
        }

        /// <summary>
        /// The viewer frame starts on about:blank and has no source of its own.
        /// </summary>
        private HTMLIFrame createEmbeddedViewerIframe()
        {
            return new HTMLIFrame
            {
                Seamless = true,
                Src = new Uri("about:blank")
            };
        }

        /// <summary>
        /// Every button in a group shares name=guid, so only one can be selected. The id guid-index
        /// ties each label's for attribute to its own button, for example "…-0", "…-1".
        /// </summary>
        private HTMLElement WriteHtmlRadioButton(string displayLabel, string dsValue, string guid, int index)
        {
            var radioButtonId = guid + "-" + index;
            var radioContainer = new HTMLElement("div");
            radioContainer.Class.Add("radioButtonContainer");
            radioContainer.Attributes.Add("title", displayLabel);
            var radioControl = new HTMLElement("input");
            radioControl.Attributes.Add("type", "radio");
            radioControl.Data.Add("input", "True");
            radioControl.ID = radioButtonId;
            radioControl.Attributes.Add("name", guid);
            radioControl.Attributes.Add("value", dsValue);

            // Only the attribute item's read-only flag is consulted here. _isForceReadonly is
            // ignored.
            if (((IViewItemAttributeBase)ViAttribute).IsReadOnly)
            {
                radioControl.Attributes.Add("disabled", "true");
            }

            radioControl.Attributes.Add("tabindex", ViewItem.SequenceID);
            var radioLabel = new HTMLElement("label");
            radioLabel.Attributes.Add("for", radioButtonId);
            radioLabel.InnerText = displayLabel;
            radioContainer.AddChild(radioControl);
            radioContainer.AddChild(radioLabel);

            return radioContainer;
        }

        /// <summary>
        /// Renders the dataset's values as one radio group inside a fieldset, with the localized
        /// display name as its legend. Indexes run in order. With AllowNone, the none option takes
        /// index 0 and the first dataset value takes 1; without it, the first value takes 0.
        /// </summary>
        private void GenerateRadioButtons()
        {
            string guid = Guid.NewGuid().ToString();
            int k = 0;
            var fieldSetElement = new HTMLElement("fieldset");
            fieldSetElement.Class.Add("radioButtonFieldSet");
            var legendElement = new HTMLElement("legend");
            legendElement.InnerText = ViAttribute.DisplayNameLocalized;
            fieldSetElement.AddChild(legendElement);
            
            if (ViAttribute.AllowNone)
            {
                // The none option submits an empty string as its value.
                var noneElement = WriteHtmlRadioButton(Strings.GetString("STR_RC_NONE"), string.Empty, guid, k);
                k++;
                fieldSetElement.AddChild(noneElement);
            }

            foreach (var dataSetValue in dataSet.GetDataSetValues())
            {
                // Each dataset value serves as both the visible label and the submitted value.
                var radioElement = WriteHtmlRadioButton(dataSetValue.DataValue, dataSetValue.DataValue, guid, k);
                k++;
                fieldSetElement.AddChild(radioElement);
            }

            // The fieldset takes the place of the usual label and input pair; PreRender adds
            // neither in this case.
            AddChild(fieldSetElement);
        }

        /// <summary>
        /// Copies each non-empty entry of Styles into _styles, adjusting width and height by
        /// attribute type, and sets _inputHeight for the input factories. Missing width or height
        /// gets a type-dependent default afterwards.
        /// </summary>
        protected override void ProcessAttributeHeightAndWidthInlineStyles()
        {
            bool widthFound = false, heightFound = false;

            foreach (var style in Styles)
            {
                if (string.IsNullOrEmpty(style.Value))
                {
                    continue;
                }

                // Any width other than 100%, such as 50%, also adds the inline class. A 100% width
                // on a Boolean is dropped and treated as not found, so the default below adds
                // inline and no width.
                if (style.Key.ToLowerInvariant() == "width")
                {
                    widthFound = true;

                    if (style.Value != "100%")
                    {
                        _class.Add("inline");
                        _styles.Add("width", style.Value);
                    }
                    else if (_attribute.Type != AttributeType.Boolean)
                        _styles.Add("width", style.Value);
                    else
                        widthFound = false;

                }
                else if (style.Key.ToLowerInvariant() == "height")
                {
                    heightFound = true;

                    // A 100% height on a Text or binary attribute becomes 98% for both the
                    // container and the input. The continue skips the pixel adjustment.
                    if ((style.Value == "100%") && ((_attribute.Type == AttributeType.Text) || (_attribute.Type == AttributeType.BinaryAttribute)))
                    {
                        _styles.Add("height", "98%");
                        _inputHeight = "98%";
                        continue;
                    }

                    var newHeight = style.Value;
                    _styles.Add("height", newHeight);

                    // With a label shown, 12 px is taken off the input. For example, "300px" gives
                    // an input height of 288px. The value must be a whole number, because
                    // Convert.ToInt32 throws on text such as "12.5". Values in other units pass
                    // through unchanged.
                    if (newHeight.EndsWith("px"))
                    {
                        int heightPixels = Convert.ToInt32(newHeight.Replace("px", string.Empty));
                        if (IsShowLabel)
                            heightPixels -= 12;                        

                        newHeight = $"{heightPixels}px";
                    }

                    _inputHeight = newHeight;
                }
                else
                {
                    _styles.Add(style.Key, style.Value);
                }
            }

            // Text and binary attributes default to full width. Other types become inline, and
            // non-Boolean types also get 140px.
            if (!widthFound)
            {
                if (_attribute.Type == AttributeType.Text)
                    _styles.Add("width", "100%");
                else if (_attribute.Type == AttributeType.BinaryAttribute)
                    _styles.Add("width", "100%");
                else
                {
                    _class.Add("inline");
                    if (_attribute.Type != AttributeType.Boolean)
                    {
                        _styles.Add("width", "140px");
                    }
                }
                    
            }
              
            // Boolean attributes get no default height. Binary attributes get a 250px container,
            // with 238px for the input when the label is shown.
            if (!heightFound)
            {
                if ((_attribute.Type != AttributeType.Boolean) && (_attribute.Type != AttributeType.BinaryAttribute))
                {
                    _inputHeight = IsShowLabel ? "22px" : "20px";
                }
                else if (_attribute.Type == AttributeType.BinaryAttribute)
                {
                    _inputHeight = IsShowLabel ? "238px" : "250px";
                    _styles.Add("height", "250px");
                }
            }
        }

        /// <summary>
        /// Every call sets the calendar button. The datelookup flag is added only when the item
        /// itself is flagged as a calendar, so a Date or DateTime attribute alone gets the button
        /// without the flag.
        /// </summary>
        private void buildCalendarWidgetProperties()
        {
            _buttonClass = "ui-icon-calendar";

            _buttonTitleAttribute = Strings.GetString("STR_RC_WV_UC_EDITORS_SHOW_CALENDAR");

            if ((ViAttribute != null) && ViAttribute.IsCalendar)
            {
                _data.Add("datelookup", Convert.ToInt32(true).ToString());
            }
        }

        /// <summary>
        /// Writes the data entries for a relationship field: the related class id, view rights,
        /// lookup filter and typeahead switch. It decides whether the field can be looked up or is
        /// forced read-only.
        /// </summary>
        private void buildRelationshipProperties()
        {
            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(Settings.Session.DataSourceName, _attribute.ClassID);
            
            var attribute = ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(Settings.Session.DataSourceName, ViAttribute.AttributeID);

            var relatedToExternalBaseClass = false;

            // The field counts as related to the external base class only when the related class
            // is external and is the exact class that the screen's class extends. The attribute
            // must also be unresolved or system-required.
            if (wvClass != null && wvClass.IsExternal && (attribute == null || attribute.IsSystemRequired))
            {
                var externalBaseClass = Settings.wvClass.GetExternalClassThatThisExtends(Settings.Session.DataSourceName);
                if (externalBaseClass == wvClass)
                {
                    relatedToExternalBaseClass = true;
                }
            }

            //This is used in actions to configure anything that require settings on a screen to know if they are related to cases (or folders).
            _data.Add("isRelationshipToExternalBaseClass", Convert.ToInt32(relatedToExternalBaseClass).ToString());
            _data.Add("relatedclassid", _attribute.ClassID.ToString());
            // A related class that cannot be resolved is reported as having no view rights.
            _data.Add("relatedclassviewrights", wvClass != null && wvClass.GetRights(Settings.Session).HasFlag(AccessRight.View) ? "1" : "0");
            _data.Add("relatedLookupId", ViAttribute.LookupFilterID.ToString());
            _data.Add("dropDownDisplay", Convert.ToInt32(ViAttribute.DisplayAsDropdown).ToString());
            _data.Add("disableCreateFromLookup",Convert.ToInt32(ViAttribute.DisableCreateFromLookup).ToString());

            if (wvClass == null || relatedToExternalBaseClass)
            {
                // When read only due to view rights or relationship to external class we don't want to do a typeahead lookup.
                _data.Add("disableRelationshipTypeAhead", "1");
            }
            else
            {
                _data.Add("disableRelationshipTypeAhead", "0");
            }

            _buttonTitleAttribute = Strings.GetString("STR_RC_WV_UC_SHOW_LIST");

            // A lookup icon is chosen only for lookup items that are not tied to the external base
            // class. Every other relationship hides the lookup button and forces the field
            // read-only.
            if (ViAttribute.IsLookup && !relatedToExternalBaseClass)
            {
                _isForceReadonly = false; // If can lookup, the field SHOULD be editable by the user.

                if (ViAttribute.DisplayAsDropdown)
                    _buttonClass = "ui-icon-triangle-1-s";
                else
                    _buttonClass = "ui-icon-search";
            }
            else
            {
                _data.Add("showlookupbutton", "0");
                _data.Add("readonly", "1");
                _isForceReadonly = true;
            }
        }

        /// <summary>
        /// Resolves the attribute's dataset and writes its settings for the client. The dataset
        /// becomes visible to PreRender through the dataSet field.
        /// </summary>
        private void buildDatasetProperties()
        {
            var dsProvider = ServiceProvider.GetRequiredService<IDataSetProvider>();
            dataSet = dsProvider.FromID(Settings.Session.DataSourceName, _attribute.DataID);

            _buttonClass = "ui-icon-triangle-1-s";
            _buttonTitleAttribute = Strings.GetString("STR_RC_WV_UC_EDITORS_SHOW_DROP_DOWN_TOOLTIP");

            if (dataSet != null)
            {
                _data.Add("datasetid", dataSet.ID.ToString());
                _data.Add("parentdatasetid", dataSet.ParentID.ToString());
                _data.Add("datasetbehavior", ViAttribute.IsNewDatasetBehavior ? "1" : "0");
                _data.Add("showfilterdatasetasfilter", ViAttribute.ShowFilterDataSetAsFilter.ToString());
                _data.Add("ismultiattributeautocomplete", ViAttribute.IsMutliAttributeAutocomplete.ToString());
                _data.Add("shownoneoption", Convert.ToInt32(ViAttribute.AllowNone).ToString());
                _data.Add("allowothervalues", Convert.ToInt32(ViAttribute.AllowOther).ToString());
                _data.Add("displayradiobuttons", Convert.ToInt32(ViAttribute.DisplayAsRadioButtons).ToString());

                // A filter dataset shown as a filter is presented as a search lookup over the
                // dataset's FilterID, not as a drop-down.
                if (dataSet.IsFilterDataSet && ViAttribute.ShowFilterDataSetAsFilter)
                {
                    _buttonClass = "ui-icon-search";

                    _buttonTitleAttribute = Strings.GetString("STR_RC_WV_UC_SHOW_LIST");

                    // convert the dataset to a filter for the display
                    _data.Add("relatedLookupId", dataSet.FilterID.ToString());
                    _data.Add("dropDownDisplay", false.ToString());
                    _data.Add("disableCreateFromLookup", true.ToString());
                }
            }
            else
            {
                // A DataID that does not resolve to a dataset stops rendering with an exception.
                throw new Exception($"Invalid Dataset ID: {_attribute.DataID} for Attribute: {_attribute.Name}({_attribute.ID}).");
            }
        }

        /// <summary>
        /// Runs only when AttributeMaskId is positive. It copies the mask's pattern and
        /// placeholder, and turns the StoreValueWithMask flag into "1" or "0".
        /// </summary>
        private void buildMaskingProperties()
        {
            if (_attribute.AttributeMaskId > 0)
            {
                var attributeMask = ServiceProvider.GetRequiredService<IAttributeMaskProvider>().FromID(Settings.Session.DataSourceName, _attribute.AttributeMaskId);
                 
                var maskpattern = attributeMask.AttributeMaskPattern;
                var maskplaceholder = attributeMask.AttributeMaskPlaceholder;

                _data.Add("maskpattern", maskpattern);
                _data.Add("maskplaceholder", maskplaceholder);
                _data.Add("storevaluewithmask", FlagUtility.IsFlagSet(_attribute.MaskFlags, AttributeMaskFlags.StoreValueWithMask) ? "1" : "0");
            }
        }

        /// <summary>
        /// The order matters. The attribute is resolved first, then the shared data entries are
        /// written and the type-specific builders run. Sizing comes next, then the label and the
        /// content are built, because each step reads fields that the earlier ones set.
        /// </summary>
        public override void PreRender()
        {

            long attributeId = 0;

            // For example, the address "12.34" yields attribute id 34 from the text after the last
            // dot. That id is loaded through the attribute provider and is not looked up on the
            // current object's class.
            if (DottedAddress.Contains('.'))
            {
                attributeId = Convert.ToInt64(DottedAddress.Substring(DottedAddress.LastIndexOf('.') + 1));

                _attribute = ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(Settings.Session.DataSourceName, attributeId);
            }
            else
            {
                // Without a dot, the id comes from the item itself and is found among the current
                // object's class attributes.
                attributeId = ViAttribute != null ? ViAttribute.AttributeID : ViDocument.AttributeID;

                _attribute = Settings.wvObject.Class.Attributes.Find(attributeId);
            }

            base.PreRender();

            _class.Add("dranerel_wv_field");
            _data.Add("dottedaddress", this.DottedAddress);
            _data.Add("showlabel", Convert.ToInt32(IsShowLabel).ToString());
            _data.Add("required", Convert.ToInt32(IsRequired).ToString());

            // Transient attributes and read-only aggregate targets are always reported as
            // read-only, whatever the item's own flag says.
            if (_attribute.IsTransient || _attribute.IsReadOnlyAggregateTarget)
                _data.Add("readonly", Convert.ToInt32(true).ToString());
            else
                _data.Add("readonly", Convert.ToInt32(IsReadOnly).ToString());

            // A dotted field is reported to the client as TextAttribute, and its real type goes
            // separately in actualattributetype.
            if (DottedAddress.Contains('.'))
            {
                _data.Add("attributetype", Convert.ToInt32(AttributeType.TextAttribute).ToString());
                _data.Add("actualattributetype", Convert.ToInt32(_attribute.Type).ToString());
            }
            else
            {
                // Computed fields get live updates driven by a comma-separated list of the
                // attributes that cause their recalculation.
                if (_attribute.IsTransient || _attribute.IsAggregateTarget)
                {
                    _data.Add("liveupdate", Convert.ToInt32(_attribute.IsTransient || _attribute.IsAggregateTarget).ToString());
                    _data.Add("liveupdatesources", string.Join(",", _attribute.AttributesCausingRecalculate));
                    _isForceReadonly = _attribute.IsTransient || _attribute.IsReadOnlyAggregateTarget;
                }

                _data.Add("attributetype", Convert.ToInt32(_attribute.Type).ToString());
            }

            // The precision is written only when DataLen lies within the attribute's minimum and
            // maximum precision. For example, DataLen 4 in a 0–8 range gives maxprecision 4.
            if (_attribute.SpecifyFloatPrecision && _attribute.DataLen >= _attribute.MinimumFloatPrecision && _attribute.DataLen <= _attribute.MaximumFloatPrecision)
            {
                _data.Add("specifyfloatprecision", _attribute.SpecifyFloatPrecision.ToString());
                _data.Add("maxprecision", _attribute.DataLen.ToString());
            }

            _data.Add("attributeid", attributeId.ToString());

            if (ViAttribute != null)
            {
                _data.Add("primarylookup", Convert.ToInt32(ViAttribute.IsLookup).ToString());
                _data.Add("showlookupbutton", Convert.ToInt32(ViAttribute.IsLookup).ToString());
                _data.Add("displayinnewwindow", Convert.ToInt32(!ViAttribute.DisableDisplayInNewWindow).ToString());
                _data.Add("resizable", Convert.ToInt32(ViAttribute.Resizable).ToString());
                _data.Add("allowother", Convert.ToInt32(ViAttribute.AllowOther).ToString());

                // Only the first matching builder runs. A related attribute never gets calendar or
                // dataset handling, even when it is a Date or uses a dataset.
                if (ViAttribute.IsRelatedAttribute)
                {
                    buildRelationshipProperties();
                }
                else if (_attribute.Type == AttributeType.Date || _attribute.Type == AttributeType.DateTime || ViAttribute.IsCalendar)
                {
                    buildCalendarWidgetProperties();
                }
                else if (ViAttribute.IsDataSet && _attribute.DataID > 0)
                {
                    buildDatasetProperties();
                }

                // Masking is evaluated for every attribute item, whichever builder ran above.
                buildMaskingProperties();
            }

            // This must run before the inputs are created, because they receive _inputHeight.
            ProcessAttributeHeightAndWidthInlineStyles();

            // The label is created before any input because each input factory sets label.For to
            // its own input.
            var htmlAttributeLabel = new HtmlAttributeLabel(Settings.Session, ViewItem.DisplayNameLocalized, IsRequired, _attribute.Type == AttributeType.Boolean);

            if (!IsShowLabel)
                htmlAttributeLabel.Class.Add("hidden");

            if (ViAttribute != null)
            {
                // Calculation and binary attributes, and items marked multiline, get a multiline
                // input flagged with data-multiline. All other attribute items get a single-line
                // control.
                if (_attribute.Type != AttributeType.CalculationAttribute && _attribute.Type != AttributeType.BinaryAttribute && !ViAttribute.IsMultiLine)
                {
                    // A checkbox is placed before its label, and the container hides overflow.
                    if (_attribute.Type == AttributeType.Boolean)
                    {
                        var htmlAttributeInput = createStandardInputAttribute(htmlAttributeLabel);

                        _styles.Add("overflow", "hidden");
                        _children.Add(htmlAttributeInput);
                        _children.Add(htmlAttributeLabel);
                    }
                    else if (dataSet != null)
                    {
                        // A dataset shown as radio buttons gets the fieldset instead of a label
                        // and input.
                        if (ViAttribute.DisplayAsRadioButtons)
                        {
                            GenerateRadioButtons();
                        }
                        else
                        {
                            _children.Add(htmlAttributeLabel);
                            var htmlAttributeInput = createStandardInputAttribute(htmlAttributeLabel);
                            _children.Add(htmlAttributeInput);
                        }
                    }
                    else
                    {
                        _children.Add(htmlAttributeLabel);
                        var htmlAttributeInput = createStandardInputAttribute(htmlAttributeLabel);
                        _children.Add(htmlAttributeInput);
                    }
                }
                else
                {
                    _children.Add(htmlAttributeLabel);
                    var htmlAttributeMultilineInput = createMultilineAttributeInput(htmlAttributeLabel);
                    _children.Add(htmlAttributeMultilineInput);

                    _attributes.Add("data-multiline", Convert.ToInt32(true).ToString());
                }
            }
            else
            {
                // A document item renders a picker input with find and import buttons. Its attach,
                // import and lookup options are disabled when the document is reached through a
                // dotted address.
                bool isUsingDottedAdress = this.ViDocument.DataAddress.IndexOf('.') > -1;
                _data.Add("folderid", this.ViDocument.AttachFromSource.ToString());
                _data.Add("autodisplay", Convert.ToInt32(this.ViDocument.IsAutoDisplay).ToString());
                _data.Add("showlookupbutton", Convert.ToInt32(!isUsingDottedAdress && this.ViDocument.IsAllowAttach).ToString());
                _data.Add("displayinnewwindow", Convert.ToInt32(true).ToString());
                _data.Add("primarylookup", Convert.ToInt32(!isUsingDottedAdress).ToString());
                // A view type value of 0 is sent as 2. Any other value is sent unchanged.
                long viewTypeValue = Convert.ToInt32(this.ViDocument.ViewType);
                if (viewTypeValue == 0)
                    viewTypeValue = 2;
                _data.Add("viewtype", viewTypeValue.ToString());
                _children.Add(htmlAttributeLabel);
                _buttonClass = "ui-icon-triangle-1-s";
                _buttonTitleAttribute = Strings.GetString("STR_RC_FIND");
                var htmlAttributeInput = createStandardInputAttribute(htmlAttributeLabel);
                htmlAttributeInput.Input.Data.Add("viewitemid", this.ViewItem.ID.ToString());

                // The picker becomes read-only for transient or read-only aggregate attributes,
                // for dotted addresses, or when the document item is read-only.
                if ((this._attribute.IsTransient || this._attribute.IsReadOnlyAggregateTarget) || (isUsingDottedAdress || this.IsReadOnly))
                {
                    htmlAttributeInput.Input.Readonly = true;
                    _data.Add("readonly", Convert.ToInt32(true).ToString());
                }

                if (isUsingDottedAdress)
                {
                    _data.Add("relatedclassid", _attribute.ClassID.ToString());
                }

                // The import button is always added to the input. Whether importing is allowed is
                // sent separately in allowimport.
                htmlAttributeInput.LookupButtons.Add(new HtmlAttributeLookupButton("ui-icon-arrowthick-1-n", Strings.GetString("STR_RC_IMPORT"), "importbutton"));

                _children.Add(htmlAttributeInput);

                // Importing also requires the screen to allow uploads; attaching does not.
                bool allowImport = !isUsingDottedAdress && ViDocument.IsAllowImport && Settings.Screen.AllowUpload;
                bool allowAttach = !isUsingDottedAdress && ViDocument.IsAllowAttach;

                _data.Add("allowimport", Convert.ToInt32(allowImport).ToString());
                _data.Add("allowattach", Convert.ToInt32(allowAttach).ToString());

                // Only the embedded viewer type gets an iframe added after the input.
                if (this.ViDocument.ViewType == DocumentViewType.EmbeddedViewer)
                {
                    var iframe = createEmbeddedViewerIframe();
                    _children.Add(iframe);
                }
            }
        }
    }
}
