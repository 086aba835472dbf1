/*
 * Renders a filter view item as an HTML panel: a header whose toolbar holds every filter command
 * button, and a content area holding the results table. The filter's settings are handed to the
 * client as data entries. The base constructor calls CreateToolBarButtons while it builds the
 * header. PreRender later looks the filter up again by ID, writes the entries for editing,
 * creation, association addresses and flags, then appends the table built by createFilterTable.
 * Both methods resolve the filter through the filter provider with the session's data source, so
 * both need a view item whose FilterID is non-zero.
 */
using System;
using System.Linq;
using System.Web;
using Meldanix.Types;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;

using Meldanix.Localization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    /// <summary>
    /// Panel for a view item that must implement IViewItemFilter; every member below reads the
    /// item's settings through ViFilter.
    /// </summary>
    internal class HtmlViewItemFilter : HtmlViewItemHeaderBase
    {
        public HtmlViewItemFilter(IWorkViewScreenSettings settings, IViewItem viewitem)
            : base(settings, viewitem)
        {
        }

        /// <summary>
        /// The cast uses as, so a view item of another type yields null, and the first member
        /// access through it throws NullReferenceException.
        /// </summary>
        private IViewItemFilter ViFilter
        {
            get { return this.ViewItem as IViewItemFilter; }
        }

        /// <summary>
        /// Runs from the base constructor, before this class's constructor body, so it may use only
        /// the settings and view item the base has already stored. Every button is added whatever
        /// the settings are; each setting only picks the show or hide class. The command and Name
        /// data entries carry the button's action and its name.
        /// </summary>
        protected override void CreateToolBarButtons()
        {
            base.CreateToolBarButtons();

            IFilter filter = null;
            // A FilterID of 0 skips the lookup and leaves filter null for the guard below.
            if (this.ViFilter.FilterID != 0)
            {
                filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(this.Settings.Session.DataSourceName, this.ViFilter.FilterID);
            }
            Guard.VerifyArgumentNotNull(filter, "Filter");

            HtmlViewItemToolbarButton edit = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_EDIT"));
            edit.TabIndex = 0;
            edit.ID = string.Format("_editButton{0}", this.UniqueID);
            edit.Data.Add("command", FilterSet.SetFilterEdit.ToString());
            edit.Data.Add("Name", "Edit");
            // Inline editing is offered only for classes that are not external; an inline-edit
            // filter over an external class still gets the edit button, but hidden.
            edit.Class.Add(this.ViFilter.IsInlineEdit && !filter.Class.IsExternal ? "show" : "hide");
            edit.Class.Add("edit");
            Toolbar.AddToolbarButton(edit);

            // Save uses the same condition as edit, so the two are shown or hidden together.
            HtmlViewItemToolbarButton save = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_SAVE_FILTER_TOOLTIP"));
            save.ID = string.Format("_saveButton{0}", this.UniqueID);
            save.Data.Add("command", FilterSet.SetFilterSave.ToString());
            save.Data.Add("Name", "Save");
            save.Class.Add(this.ViFilter.IsInlineEdit && !filter.Class.IsExternal ? "show" : "hide");
            save.Class.Add("save");
            Toolbar.AddToolbarButton(save);

            HtmlViewItemToolbarButton toggleFullScreen = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_FULLSCREEN"));
            toggleFullScreen.ID = string.Format("_toggleFullScreenButton{0}", this.ID);
            toggleFullScreen.Data.Add("command", FilterSet.SetToggleFullScreen.ToString());
            toggleFullScreen.Data.Add("Name", "Fullscreen");
            toggleFullScreen.Class.Add(this.ViFilter.IsFullScreen ? "show" : "hide");
            toggleFullScreen.Class.Add("fullscreen");
            Toolbar.AddToolbarButton(toggleFullScreen);

            HtmlViewItemToolbarButton refresh = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_REFRESH"));
            refresh.ID = string.Format("_refreshButton{0}", this.UniqueID);
            refresh.Data.Add("command", FilterSet.SetRefresh.ToString());
            refresh.Data.Add("Name", "Refresh");
            refresh.Class.Add(this.ViFilter.IsRefresh ? "show" : "hide");
            refresh.Class.Add("refresh");
            Toolbar.AddToolbarButton(refresh);

            HtmlViewItemToolbarButton toggleFiltering = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_TOGGLEFILTERING"));
            toggleFiltering.ID = string.Format("_toggleFilteringButton{0}", this.UniqueID);
            toggleFiltering.Data.Add("command", FilterSet.SetToggleFiltering.ToString());
            toggleFiltering.Data.Add("Name", "Filtering");
            toggleFiltering.Class.Add(this.ViFilter.IsToggleFiltering ? "show" : "hide");
            toggleFiltering.Class.Add("enablefiltering");
            Toolbar.AddToolbarButton(toggleFiltering);

            HtmlViewItemToolbarButton exportExcel = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_EXPORTTOEXCEL"));
            exportExcel.ID = string.Format("_exportButton{0}", this.UniqueID);
            exportExcel.Data.Add("command", FilterSet.SetExportToExcel.ToString());
            exportExcel.Data.Add("Name", "ExportExcel");
            exportExcel.Class.Add(this.ViFilter.IsExportToExcel ? "show" : "hide");
            exportExcel.Class.Add("exporttoexcel");
            Toolbar.AddToolbarButton(exportExcel);

            HtmlViewItemToolbarButton print = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_PRINT"));
            print.ID = string.Format("_printButton{0}", this.UniqueID);
            print.Data.Add("command", FilterSet.SetListPrint.ToString());
            print.Data.Add("Name", "PrintResults");
            print.Class.Add(this.ViFilter.IsPrint ? "show" : "hide");
            print.Class.Add("print");
            Toolbar.AddToolbarButton(print);

            HtmlViewItemToolbarButton printPreview = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_PRINTPREVIEW"));
            printPreview.ID = string.Format("_printPreviewButton{0}", this.UniqueID);
            printPreview.Data.Add("command", FilterSet.SetListPrintPreview.ToString());
            // The parentcommand entry links preview to the print command, and both buttons follow
            // the same IsPrint condition.
            printPreview.Data.Add("parentcommand", FilterSet.SetListPrint.ToString());
            printPreview.Data.Add("Name", "PrintPreview");
            printPreview.Class.Add(this.ViFilter.IsPrint ? "show" : "hide");
            printPreview.Class.Add("printpreview");
            Toolbar.AddToolbarButton(printPreview);

            // The new-window and retrieve-all buttons exist only for the WebComponents viewer;
            // other viewers don't get them at all, not even hidden.
            if (this.Settings.ViewerType == ViewerType.WebComponents)
            {
                HtmlViewItemToolbarButton displayResultsInNewWindow = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_UV_WV_OPEN_IN_NEW_WINDOW"));
                displayResultsInNewWindow.ID = string.Format("_displayResultsInNewWindowButton{0}", this.UniqueID);
                displayResultsInNewWindow.Data.Add("command", FilterSet.SetDisplayResultsInNewWindow.ToString());
                displayResultsInNewWindow.Data.Add("Name", "NewWindow");
                displayResultsInNewWindow.Class.Add(this.ViFilter.IsDisplayNewWindow ? "show" : "hide");
                displayResultsInNewWindow.Class.Add("displaynewwindow");
                Toolbar.AddToolbarButton(displayResultsInNewWindow);

                HtmlViewItemToolbarButton retrieveAllButton = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_UC_FILTERRESULTS_RETRIEVEALL"));
                retrieveAllButton.ID = string.Format("_retrieveAllButton{0}", this.UniqueID);
                retrieveAllButton.Data.Add("command", FilterSet.SetRetrieveAllResults.ToString());
                // Retrieve-all records the new-window command as its parent.
                retrieveAllButton.Data.Add("parentcommand", FilterSet.SetDisplayResultsInNewWindow.ToString());
                retrieveAllButton.Data.Add("Name", "RetrieveAll");
                retrieveAllButton.Class.Add(this.ViFilter.IsRetrieveAllResults ? "show" : "hide");
                retrieveAllButton.Class.Add("retrieveAllResults");
                Toolbar.AddToolbarButton(retrieveAllButton);
            }

            HtmlViewItemToolbarButton saveUserOverridesButton = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_WV_SAVEUSEROVERRIDES"));

            saveUserOverridesButton.ID = string.Format("_saveuseroverrides{0}", this.UniqueID);
            saveUserOverridesButton.Data.Add("command", FilterSet.FilterSaveUserOverrides.ToString());
            saveUserOverridesButton.Data.Add("Name", "SaveOverrides");
            saveUserOverridesButton.Class.Add(this.ViFilter.IsUserOverrides ? "show" : "hide");
            saveUserOverridesButton.Class.Add("saveuseroverrides");

            Toolbar.AddToolbarButton(saveUserOverridesButton);

            // Reset Button

            HtmlViewItemToolbarButton resetUserOverridesButton = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_WV_DELETEUSEROVERRIDES"));
            resetUserOverridesButton.ID = string.Format("_deleteuseroverrides{0}", this.UniqueID);
            resetUserOverridesButton.Data.Add("command", FilterSet.FilterDeleteUserOverrides.ToString());
            // Reset records save-overrides as its parent and follows the same IsUserOverrides
            // condition.
            resetUserOverridesButton.Data.Add("parentcommand", FilterSet.FilterSaveUserOverrides.ToString());
            resetUserOverridesButton.Data.Add("Name", "ResetOverrides");
            resetUserOverridesButton.Class.Add(this.ViFilter.IsUserOverrides ? "show" : "hide");
            resetUserOverridesButton.Class.Add("deleteuseroverrides");

            Toolbar.AddToolbarButton(resetUserOverridesButton);

            // Create is judged against the class an object would actually be created as. For an
            // association class that is the class associated with the screen's own class, when one
            // exists; if GetAssociatedClassId returns 0, the association class itself is kept.
            IClass classToCreateObjectFrom = filter.Class;
            if (classToCreateObjectFrom.IsAssociation)
            {
                long classToCreateAs = classToCreateObjectFrom.GetAssociatedClassId(Settings.wvClass.ID);
                if (classToCreateAs != 0)
                    classToCreateObjectFrom = ServiceProvider.GetRequiredService<IClassProvider>()
                        .FromID(this.Settings.Session.DataSourceName, classToCreateAs);
            }
            // Create is shown only when the view item allows it and the resolved class is neither
            // external nor an extension of an external class in this data source.
            bool createButton = ViFilter.IsCreate &&
                                !classToCreateObjectFrom.IsExternal &&
                                classToCreateObjectFrom.GetExternalClassThatThisExtends(this.Settings.Session.DataSourceName) == null;
            HtmlViewItemToolbarButton create = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_CREATEOBJECT"));
            create.ID = string.Format("_createButton{0}", this.UniqueID);
            create.Data.Add("command", FilterSet.SetFilterCreate.ToString());
            create.Data.Add("Name", "Create");
            create.Class.Add(createButton ? "show" : "hide");
            create.Class.Add("create");
            Toolbar.AddToolbarButton(create);

            HtmlViewItemToolbarButton add = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_WV_ADDEXISTING"));
            add.ID = string.Format("_addButton{0}", this.UniqueID);
            add.Data.Add("command", FilterSet.SetFilterAdd.ToString());
            // The ID of the filter used to pick existing objects travels with the add button.
            add.Data.Add("addtolistfilterid", this.ViFilter.AddListFilterId.ToString());
            add.Data.Add("Name", "Add");
            add.Class.Add(this.ViFilter.IsAddToList ? "show" : "hide");
            add.Class.Add("add");
            Toolbar.AddToolbarButton(add);

            HtmlViewItemToolbarButton remove = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_REMOVEFROMLIST"));
            remove.ID = string.Format("_deleteButton{0}", this.UniqueID);
            // A non-association filter constrained to its parent uses the command that also
            // removes the relationship; every other case uses the plain remove command.
            remove.Data.Add("command", ((!this.ViFilter.IsAssociation && this.ViFilter.IsConstrainToParent) ? FilterSet.SetFilterRemoveWithRemoveRelationship : FilterSet.SetFilterRemove).ToString());
            remove.Data.Add("Name", "Remove");
            // Remove is shown when either removing from the list or detaching the relationship is
            // enabled.
            remove.Class.Add((this.ViFilter.IsRemoveFromList || this.ViFilter.IsDetachRelationship) ? "show" : "hide");
            remove.Class.Add("removefromlist");
            Toolbar.AddToolbarButton(remove);

            HtmlViewItemToolbarButton delete = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_DELETE"));
            delete.ID = string.Format("_deleteButton{0}", this.UniqueID);
            delete.Data.Add("command", FilterSet.SetFilterDelete.ToString());
            delete.Data.Add("Name", "Delete");
            // Delete, like edit, is hidden for external classes.
            delete.Class.Add(this.ViFilter.IsDelete && !filter.Class.IsExternal ? "show" : "hide");
            delete.Class.Add("delete");
            Toolbar.AddToolbarButton(delete);

            HtmlViewItemToolbarButton responsiveToggle = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_SHOW_MENU"));
            responsiveToggle.ID = string.Format("_respToggle{0}", this.UniqueID);
            // The responsive toggle always starts hidden and uses a literal command instead of a
            // FilterSet value.
            responsiveToggle.Data.Add("command", "ToggleMenu");
            responsiveToggle.Data.Add("Name", "Responsive");
            responsiveToggle.Class.Add("hide");
            responsiveToggle.Class.Add("responsiveToggle");
            Toolbar.AddToolbarButton(responsiveToggle);
        }

        /// <summary>
        /// Writes the client-side data entries for the filter and appends the results table to the
        /// content area. It repeats the filter lookup done for the toolbar, so it carries the same
        /// non-zero FilterID requirement.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();

            IFilter filter = null;
            if (this.ViFilter.FilterID != 0)
            {
                filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(this.Settings.Session.DataSourceName, this.ViFilter.FilterID);
            }
            IClass wvClass = filter.Class;
            
            Guard.VerifyArgumentNotNull(filter, "Filter");

            // Entries are strings, and booleans appear as True or False from ToString unless
            // noted.
            this._data.Add("filterid", filter.ID.ToString());
            this._data.Add("classid", filter.ClassID.ToString());
            this._data.Add("bindtoparent", this.ViFilter.IsConstrainToParent.ToString());
            // dialogmode is always False from this panel.
            this._data.Add("dialogmode", false.ToString());
            // External classes force allowedit and enableeditonload to False, whatever the view
            // item says.
            this._data.Add("allowedit", wvClass.IsExternal ? false.ToString() : this.ViFilter.IsInlineEdit.ToString());
            this._data.Add("enableeditonload", wvClass.IsExternal ? false.ToString() : this.ViFilter.IsEnableEditOnLoad.ToString());
            // Full-text visibility comes from the filter's own flags, not from the view item.
            this._data.Add("showfulltextvalues", FlagUtility.IsFlagSet(filter.Flags, FilterFlags.ReportFulltextItemVisible).ToString());
            this._data.Add("allowtogglerownumbers", this.ViFilter.AllowToggleRowNumbers.ToString());
            this._data.Add("disableselectallcheckbox", this.ViFilter.DisableSelectAllCheckBox.ToString());
            // Unlike the toolbar's create check, this tests the filter's own class rather than an
            // associated class. It is False for external classes and for classes that extend an
            // external class.
            this._data.Add("allowcreate", (wvClass.IsExternal || wvClass.GetExternalClassThatThisExtends(this.Settings.Session.DataSourceName) != null) ? false.ToString() : this.ViFilter.IsCreate.ToString());
            // Auto-load is written as 1 or 0 instead of True or False.
            this._data.Add("autoloadresults", Convert.ToInt32(this.ViFilter.IsAutoLoadResults).ToString());
            this._data.Add("resizable", this.ViFilter.Resizable.ToString());
            bool autosave = FlagUtility.IsFlagSet(this.ViFilter.ViewItemFilterFlags, FilterOption.Autosave);
            this._data.Add("autosave", autosave.ToString());

            // For a class that is extendable on create and has extensions, the Inlineedit option
            // is taken out of the flags sent to the client. The condition confirms the flag is
            // set, so subtracting its value clears just that option; flags Inlineedit|Autosave go
            // out as the value of Autosave alone.
            if (wvClass.IsExtendableOnCreate && wvClass.IsExtendedBy.Count > 0 && FlagUtility.IsFlagSet(this.ViFilter.ViewItemFilterFlags, FilterOption.Inlineedit))
            {
                long inlineEditOption = (long)FilterOption.Inlineedit;
                long resultFlags = (long)this.ViFilter.ViewItemFilterFlags - inlineEditOption;
                this._data.Add("viewitemfilterflags", Convert.ToString(resultFlags));
            }
            else
            {
                // Otherwise the flags go out unchanged, as their numeric value.
                this._data.Add("viewitemfilterflags", Convert.ToString((long)this.ViFilter.ViewItemFilterFlags));
            }

            IClass classToCreateObjectFrom = filter.Class;

            // Here classToCreateObjectFrom stays the filter's own class, because PreRender does no
            // association resolution.
            Guard.VerifyArgumentNotNull(classToCreateObjectFrom, string.Format("Filter Class (#{0}) does not exist or access is denied.", classToCreateObjectFrom.ID));
            // Association, add-to-list and same-class association filters share this branch. It
            // marks the item as an association and asks WorkViewUtility for the class IDs used to
            // create and display objects, given the screen's class.
            if (this.ViFilter.IsAssociation || this.ViFilter.IsAddToList || this.ViFilter.IsSameClassAssociation)
            {
                _data.Add("isassociation", bool.TrueString);
                long objectClassId = this.Settings.wvClass.ID;
                
                this._data.Add("associatedfilterid", Convert.ToInt64(this.ViFilter.AddListFilterId).ToString());
                var ids = Meldanix.WorkView.Core.WorkViewUtility.GetAssociationDisplayAndCreateIDsFromFilter(this.Settings.Session, filter, objectClassId, this.ViFilter.IsAssociation, this.ViFilter.IsSameClassAssociation, this.ViFilter.IsAddToList, this.ViFilter.AddListFilterId);
                this._data.Add("createobjectasclassid", ids.CreateID.ToString());
                this._data.Add("displayobjectasclassid", ids.DisplayID.ToString());

                if (this.ViFilter.IsAssociation || this.ViFilter.IsSameClassAssociation)
                {
                    // Addresses derived from the filter are added only when non-empty.
                    var sourceAndLinked = WorkViewUtility.GetAssociationSourceAndLinkedInformationFromFilter(this.Settings.Session.DataSourceName, filter, objectClassId, this.ViFilter.IsSameClassAssociation);

                    if (StringUtils.IsNotNullOrEmpty(sourceAndLinked.SourceDottedAddress))
                        _data.Add("sourcedottedaddress", sourceAndLinked.SourceDottedAddress);

                    if (StringUtils.IsNotNullOrEmpty(sourceAndLinked.LinkedDottedAddress))
                        _data.Add("linkeddottedaddress", sourceAndLinked.LinkedDottedAddress);
                }
                
                // An explicit address on the view item is used only when it is non-empty and not
                // "0". Convert.ToInt64 needs a numeric string and throws FormatException
                // otherwise; it also normalises the value, so "007" is written as 7.
                if (StringUtils.IsNotNullOrEmpty(ViFilter.SourceDottedAddress) && !ViFilter.SourceDottedAddress.Equals("0"))
                {
                    this._data.Add("sourcedottedaddress", Convert.ToInt64(this.ViFilter.SourceDottedAddress).ToString());
                }

                if (StringUtils.IsNotNullOrEmpty(ViFilter.LinkedDottedAddress) && !ViFilter.LinkedDottedAddress.Equals("0"))
                {
                    this._data.Add("linkeddottedaddress", Convert.ToInt64(this.ViFilter.LinkedDottedAddress).ToString());
                }

                // When both explicit addresses are set, each is resolved against the filter's
                // class. If their first attributes point to the same related class, that class ID
                // is sent as sameclassassociationid.
                if (StringUtils.IsNotNullOrEmpty(ViFilter.SourceDottedAddress) && !ViFilter.SourceDottedAddress.Equals("0") 
                    && StringUtils.IsNotNullOrEmpty(ViFilter.LinkedDottedAddress) && !ViFilter.LinkedDottedAddress.Equals("0"))
                    {
                        var dottedAddrProvider = ServiceProvider.GetRequiredService<IDottedAddressProvider>();
                        var sourceDottedAddr = dottedAddrProvider.CreateDottedAddress(this.Settings.Session, classToCreateObjectFrom, ViFilter.SourceDottedAddress);
                        var linkedDottedAddr = dottedAddrProvider.CreateDottedAddress(this.Settings.Session, classToCreateObjectFrom, ViFilter.LinkedDottedAddress);

                        if (sourceDottedAddr.GetFirstAttribute().RelatedClassID == linkedDottedAddr.GetFirstAttribute().RelatedClassID)
                            this._data.Add("sameclassassociationid", sourceDottedAddr.GetFirstAttribute().RelatedClassID.ToString());
                    }
            }
            else
            {
                // A stored source address is used unless create is enabled and the address is "0".
                // With IsCreate true and "0", or with any empty address, the code falls through to
                // the search below; with IsCreate false and "0", it writes 0.
                if (StringUtils.IsNotNullOrEmpty(ViFilter.SourceDottedAddress) && (!this.ViFilter.IsCreate || !ViFilter.SourceDottedAddress.Equals("0")))
                    this._data.Add("sourcedottedaddress", Convert.ToInt64(this.ViFilter.SourceDottedAddress).ToString());
                else
                {
                    // Picks the first attribute of the filter's class that refers to one of the
                    // screen class's component classes and sends that attribute's ID as the source
                    // address. If none matches, no source address is added.
                    foreach (var attribute in filter.Class.Attributes)
                    {
                        if (attribute.RelatedClassID > 0 && Settings.wvClass.ComponentClasses.Any(c => c.ID == attribute.RelatedClassID))
                        {
                            this._data.Add("sourcedottedaddress", attribute.ID.ToString());
                            break;
                        }
                    }
                }

                // A non-zero OpenAsClass sets the display class for non-association filters.
                if (filter.OpenAsClass != 0)
                {
                    _data.Add("displayobjectasclassid", filter.OpenAsClass.ToString());
                }
            }

            // This is set by key after the branches above, so a filter not constrained to its
            // parent always ends with an empty source address, whatever they chose.
            if (!this.ViFilter.IsConstrainToParent)
                this._data["sourcedottedaddress"] = string.Empty;

            // Written as 1 or 0 for the filter's own class.
            this._data.Add("isExtendableOnCreate", Convert.ToInt32(classToCreateObjectFrom.IsExtendableOnCreate).ToString());
            // The table is built last, after every data entry is written.
            this.Content.Children.Add(createFilterTable());
        }

        /// <summary>
        /// Builds the datatable container: a full-size, relatively positioned div holding a table
        /// whose ID is based on this panel's ID. When results load automatically the table stays
        /// empty; otherwise it gets one centered row with a load button and a prompt.
        /// </summary>
        private HTMLElement createFilterTable()
        {
            HTMLElement filterElement = new HTMLElement("div")
            {
                Data =
                {
                    { "role", "datatable" }
                },
                Styles =
                {
                    {"position","relative"},
                    {"width", "100%"},
                    {"height", "100%"}
                }
            };

            HTMLTable embeddedFilterTable = new HTMLTable();
            embeddedFilterTable.ID = string.Format("_filter{0}", ID);

            if (!this.ViFilter.IsAutoLoadResults)
            {
                embeddedFilterTable.Width = "100%";
                embeddedFilterTable.Height = "100%";

                HTMLTableRow row = new HTMLTableRow();

                row.Styles.Add("text-align", "center");
                HTMLTableCell retrieveResultsCell = new HTMLTableCell();
                retrieveResultsCell.Styles.Add("width", "100%");
                retrieveResultsCell.Styles.Add("vertical-align", "middle");

                // The line break between the large button and its text makes them stack
                // vertically.
                HTMLVoidElement br = new HTMLVoidElement("br");

                HTMLElement retrieveResultsSpan = new HTMLElement("span");
                retrieveResultsSpan.InnerText = string.Format("{0}", HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_WV_RETRIEVE_FILTER_RESULTS")));
                retrieveResultsSpan.ID = string.Format("_refeshResultsText{0}", this.ID);
                // tabIndex -1 keeps both spans out of the keyboard tab order while still letting
                // script focus them.
                retrieveResultsSpan.Attributes.Add("tabIndex", "-1");
                retrieveResultsSpan.Class.Add("inline-block");
                
                HTMLElement retrieveResultsBtn = new HTMLElement("span");
                retrieveResultsBtn.Attributes.Add("id", string.Format("_refeshResultsButton{0}", this.ID));
                retrieveResultsBtn.Attributes.Add("title", HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_WV_RETRIEVE_FILTER_RESULTS")));
                // The load button is a styled span with no command data; only its classes and ID
                // set it apart.
                retrieveResultsBtn.Class.Add("dranerel_wv_largebutton loadfilterresults");
                retrieveResultsBtn.Attributes.Add("tabIndex", "-1");
                retrieveResultsBtn.Class.Add("inline-block");

                retrieveResultsCell.Children.Add(retrieveResultsBtn);
                retrieveResultsCell.Children.Add(br);
                retrieveResultsCell.Children.Add(retrieveResultsSpan);

                row.Cells.Add(retrieveResultsCell);
                embeddedFilterTable.Rows.Add(row);
            }

            filterElement.Children.Add(embeddedFilterTable);

            return filterElement;
        }        
    }
}
