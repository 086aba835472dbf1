/*
 * Renders a list-style data presenter: after the base rendering, it adds identifying data entries,
 * builds a toolbar of command buttons and appends an empty wrapper div. The toolbar depends on
 * whether the presenter's filter is an association; in that case the delete button is omitted and
 * removal is offered only through the remove-from-list button. Each button carries a name and a
 * FilterSet command in its data entries, and permission flags decide whether it gets the show or
 * the hide class. The finished list is passed to the base RenderToolbar.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;
using System.Web;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class ListDataPresenterComponent : DataPresenterComponent
    {
        private ISession _session;
        private IWorkViewScreenSettings _settings;
        /// <summary>
        /// The presenter settings whose IDs and permission flags drive the data entries and which
        /// toolbar buttons appear.
        /// </summary>
        private IDataPresenter DataPresenterComponent;

        public ListDataPresenterComponent(IWorkViewScreenSettings settings, IDataPresenter dataPresenterComponent)
            : base(settings, dataPresenterComponent)
        {
            this.DataPresenterComponent = dataPresenterComponent;
            _settings = settings;
            _session = settings.Session;
        }

        public override void PreRender()
        {
            base.PreRender();
            SetAttributes();
            RenderToolbar();

            HTMLElement containerElement = new HTMLElement("div");
            containerElement.Class.Add("dranerel_wv_embedded_control_container_wrapper");

            AddChild(containerElement);
        }

        public void SetAttributes()
        {
            Data.Add("componentid", this.DataPresenterComponent.ComponentID.ToString());
            Data.Add("componentuuid", this.DataPresenterComponent.ComponentUUID.ToString());
            Data.Add("behavior", this.DataPresenterComponent.BehaviorFlags.ToString());
        }

        public void RenderToolbar()
        {
            List<HTMLButton> buttons = new List<HTMLButton>();

            // The presenter's filter is loaded by data source ID on each render; IsAssociation
            // switches the toolbar into unfile-only mode.
            bool onlyAllowUnfile =
                ServiceProvider.GetRequiredService<IFilterProvider>().FromID(_settings.Session.DataSourceName, DataPresenterComponent.DataSourceID, false).IsAssociation;

            // Remove-from-list appears when detaching is allowed, or when the filter is an
            // association and deleting is allowed. For example, an association with AllowDelete
            // true and AllowDetach false gives true, while a non-association with AllowDetach
            // false gives false.
            bool unfileVisible = (onlyAllowUnfile && DataPresenterComponent.AllowDelete) || DataPresenterComponent.AllowDetach;

            var refreshButton = new HTMLButton();
            refreshButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_REFRESH"));
            refreshButton.Class.Add("dranerel_wv_toolbarbutton");
            refreshButton.Class.Add("refresh");
            refreshButton.Class.Add(DataPresenterComponent.AllowRefresh ? "show" : "hide");
            refreshButton.Data.Add("name", "refresh");
            refreshButton.Data.Add("command", FilterSet.Refresh.ToString());
            buttons.Add(refreshButton);

            var createButton = new HTMLButton();
            createButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_CREATEOBJECT"));
            createButton.Class.Add("dranerel_wv_toolbarbutton");
            createButton.Class.Add("create");
            createButton.Class.Add(DataPresenterComponent.AllowCreate ? "show" : "hide");
            createButton.Data.Add("name", "create");
            createButton.Data.Add("command", FilterSet.Add.ToString());
            buttons.Add(createButton);

            // For association filters no delete button is emitted; in that mode removal goes
            // through the remove-from-list button below.
            if (!onlyAllowUnfile)
            {
                var deleteButton = new HTMLButton();
                deleteButton.Class.Add("dranerel_wv_toolbarbutton");
                deleteButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_DELETE"));
                deleteButton.Class.Add("delete");
                deleteButton.Class.Add(DataPresenterComponent.AllowDelete ? "show" : "hide");
                deleteButton.Data.Add("name", "delete");
                deleteButton.Data.Add("command", FilterSet.Delete.ToString());
                buttons.Add(deleteButton);
            }

            var addButton = new HTMLButton();
            addButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_ADDTOLIST"));
            addButton.Class.Add("dranerel_wv_toolbarbutton");
            addButton.Class.Add("add");
            addButton.Class.Add(DataPresenterComponent.AllowAddExisting ? "show" : "hide");
            addButton.Data.Add("name", "add");
            addButton.Data.Add("command", FilterSet.Existing.ToString());
            buttons.Add(addButton);

            if (unfileVisible)
            {
                var unfileButton = new HTMLButton();
                unfileButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_REMOVEFROMLIST"));
                unfileButton.Class.Add("dranerel_wv_toolbarbutton");
                unfileButton.Class.Add("removefromlist");
                unfileButton.Class.Add(unfileVisible ? "show" : "hide");
                unfileButton.Data.Add("name", "detach");
                // Remove-from-list sends Remove only for a non-association presenter constrained
                // to its parent. In every other case, including every association filter, it sends
                // Delete.
                unfileButton.Data.Add(
                    "command",
                    !onlyAllowUnfile && DataPresenterComponent.IsConstrainedToParent ? FilterSet.Remove.ToString() : FilterSet.Delete.ToString());
                buttons.Add(unfileButton);
            }

            // The base class receives the buttons in this order: refresh, create, delete when
            // present, add, and remove-from-list when present.
            base.RenderToolbar(buttons);
        }
    }
}
