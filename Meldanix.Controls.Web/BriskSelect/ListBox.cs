/*
 * Extends the web forms list box with three child extenders (styling, tooltip and type-ahead) and
 * a hidden client-state field through which the browser reports options added or removed on the
 * client. The constructor creates the extenders so that their CSS properties can be set early.
 * OnInit names them, adds them as children and points them at this control, and Render writes them
 * after the list. On postback, LoadPostData syncs the selection and applies "added" commands, and
 * OnLoad applies "removed" commands. Both set a shared flag that makes RaisePostDataChangedEvent
 * also raise ClientOptionsAltered.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// An alternative implementation of the framework's <see cref="ListBox"/> control with
    /// additional built-in controls for enhanced usability.
    /// <remarks>
    /// The HTML for this control is in the CSS without ids in the markup.
    /// </remarks>
    /// </summary>
    [ToolboxData("<{0}:ListBox runat=server></{0}:ListBox>")]
    public class ListBox : System.Web.UI.WebControls.ListBox, IPostBackDataHandler
    {
        #region Public Constructors

        public ListBox()
        {
            // Any CssClass set in markup replaces this default, because markup attributes are
            // applied after construction.
            CssClass = "BriskSelect";

            // The extenders are built here rather than in OnInit so that the forwarding CSS
            // properties below always have a target to write to.
            __Styling = new ListStylingExtender();
            __Styling.NormalCssClass = __NormalCssClassName;
            __Styling.SelectedCssClass = __SelectedCssClassName;

            __ToolTip = new ListToolTipExtender();

            __TypeAhead = new ListTypeAheadExtender();
            __TypeAhead.SearchMatchCssClass = __TypeAheadCssClassName;
        }

        #endregion Public Constructors

        #region Public Events

        /// <summary>
        /// Handlers are kept in the control's Events list under a per-instance key rather than in a
        /// delegate field.
        /// </summary>
        public event EventHandler ClientOptionsAltered
        {
            add { Events.AddHandler(__ClientOptionsAltered_EventKey, value); }
            remove { Events.RemoveHandler(__ClientOptionsAltered_EventKey, value); }
        }

        #endregion Public Events

        #region Private Properties

        private string ClientStateFieldName
        {
            // The name is derived from ClientID, so it is the same on every round trip as long as
            // the control's ID and naming container do not change.
            get { return ClientID + "__ClientState"; }
        }

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// These three properties only forward to the extenders, so they hold no state of their own
        /// and start at the default class names set in the constructor.
        /// </summary>
        [DefaultValue("")]
        public virtual string NormalCssClass
        {
            get { return __Styling.NormalCssClass; }
            set { __Styling.NormalCssClass = value; }
        }

        [DefaultValue("")]
        public virtual string SearchMatchCssClass
        {
            get { return __TypeAhead.SearchMatchCssClass; }
            set { __TypeAhead.SearchMatchCssClass = value; }
        }

        [DefaultValue("")]
        public virtual string SelectedCssClass
        {
            get { return __Styling.SelectedCssClass; }
            set { __Styling.SelectedCssClass = value; }
        }

        public override bool AutoPostBack
        {
            get
            {
                return base.AutoPostBack;
            }

            set
            {
                // The attribute is added only when it is absent, so the value written to the
                // attribute is the first one assigned, while later assignments update only the
                // base property.
                if (Attributes["autoPostBack"] == null)
                {
                    Attributes.Add("autoPostBack", value.ToString());
                }

                base.AutoPostBack = value;
            }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // The extenders are child controls, so they are written immediately after the list
            // markup.
            RenderChildren(writer);
        }

        protected virtual void OnClientOptionsAltered(EventArgs e)
        {
            var handler = Events[__ClientOptionsAltered_EventKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Protected Methods

        #region Private Methods

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            // SelectedIndexChanged is raised whenever LoadPostData returned true, including when
            // only the client state changed and the selection did not.
            OnSelectedIndexChanged(EventArgs.Empty);
            if (__OptionsAlteredClientSide)
            {
                OnClientOptionsAltered(EventArgs.Empty);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Same extenders as DropDownList except MRU. Each child id is suffixed from this
            // control's ID, so ID must be unique within the container.
            __Styling.ID = ID + "__LSE";
            Controls.Add(__Styling);
            // Each extender targets UniqueID, which is known only after the control has been
            // placed in the page tree, so this is done here rather than in the constructor.
            __Styling.TargetControlID = UniqueID;

            __ToolTip.ID = ID + "__LTTE";
            Controls.Add(__ToolTip);
            __ToolTip.TargetControlID = UniqueID;

            __TypeAhead.ID = ID + "__LTAE";
            Controls.Add(__TypeAhead);
            __TypeAhead.TargetControlID = UniqueID;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // things changed on the client if the client state has changed
            string clientState = Context.Request.Form[ClientStateFieldName];
            if (!string.IsNullOrEmpty(clientState))
            {
                // For example, "added||Red||r||true@@@removed||b" splits into two commands:
                // LoadPostData adds an item with the text Red and the value r, selected, and this
                // loop removes the item whose value is b.
                string[] clientStateChanges = clientState.Split(new[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
                if (clientStateChanges != null && clientStateChanges.Length > 0)
                {
                    for (int i = 0; i < clientStateChanges.Length; i++)
                    {
                        // The split drops empty parts, so a command with an empty text or value
                        // has fewer parts and its remaining parts shift position.
                        string[] commandParts = clientStateChanges[i].Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        // Removals have the form "removed||value" and are applied after
                        // LoadPostData's additions.
                        if (commandParts.Length > 1 && commandParts[0].Equals("removed"))
                        {
                            Items.Remove(Items.FindByValue(commandParts[1]));
                        }
                    }

                    // The flag is set for any non-empty state, even when no removal matched an
                    // item.
                    __OptionsAlteredClientSide = true;
                }
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // save client state
            Page.ClientScript.RegisterHiddenField(ClientStateFieldName, "");
        }

        #endregion Private Methods

        #region Private Fields

        private const string __NormalCssClassName = "LSE_Normal__default";
        private const string __SelectedCssClassName = "LSE_Selected__default";
        private const string __TypeAheadCssClassName = "LTAE_SearchMatch__default";

        private ListStylingExtender __Styling;
        private ListToolTipExtender __ToolTip;
        private ListTypeAheadExtender __TypeAhead;

        /// <summary>
        /// This flag is shared by LoadPostData and OnLoad, which set it, and by
        /// RaisePostDataChangedEvent, which reads it.
        /// </summary>
        private bool __OptionsAlteredClientSide = false;

        private readonly object __ClientOptionsAltered_EventKey = new object();

        #endregion Private Fields

        #region IPostBackDataHandler Members

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool controlChanged = false;

            // GetValues returns every value posted under the list's name, one for each selected
            // option.
            string[] selectedItems = postCollection.GetValues(postDataKey);
            if (selectedItems != null)
            {
                // Every posted value is read, so each matching item is selected through this path.
                foreach (ListItem listItem in Items)
                {
                    // Items whose value was not posted are deselected, so the list ends with
                    // exactly the posted selection.
                    bool isSelected = Array.IndexOf(selectedItems, listItem.Value) >= 0;
                    if (listItem.Selected != isSelected)
                    {
                        // The selection is synced before any added items exist, so an added item's
                        // selection comes only from its command flag.
                        listItem.Selected = isSelected;
                        controlChanged = true;
                    }
                }
            }

            // things changed on the client if the client state has changed
            string clientState = postCollection[ClientStateFieldName];
            // The same hidden field is parsed again in OnLoad, and this pass acts only on "added"
            // commands.
            if (!string.IsNullOrEmpty(clientState))
            {
                string[] clientStateChanges = clientState.Split(new[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
                if (clientStateChanges != null && clientStateChanges.Length > 0)
                {
                    for (int i = 0; i < clientStateChanges.Length; i++)
                    {
                        string[] commandParts = clientStateChanges[i].Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        // List box additions carry a fourth part, "added||text||value||selected".
                        // An unparsable flag is treated as false.
                        if (commandParts.Length > 3 && commandParts[0].Equals("added"))
                        {
                            bool selected;
                            bool.TryParse(commandParts[3], out selected);
                            var newListItem = new ListItem(commandParts[1], commandParts[2]) { Selected = selected };
                            Items.Add(newListItem);
                        }
                    }

                    // Any non-empty client state marks the control changed, so the change events
                    // are raised.
                    controlChanged = true;
                    __OptionsAlteredClientSide = true;
                }
            }

            return controlChanged;
        }

        #endregion IPostBackDataHandler Members
    }
}
