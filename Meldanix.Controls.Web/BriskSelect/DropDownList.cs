/*
 * Extends the framework drop-down list with four client-side extender controls and with a hidden
 * client-state field through which browser-side option changes are posted back. The constructor
 * creates the extenders, OnInit gives them IDs derived from this control and adds them as
 * children, and Render writes them after the select element. On postback, LoadPostData reads the
 * posted selection and appends client-added options, then OnLoad removes client-removed options. A
 * shared flag records that options changed, so RaisePostDataChangedEvent can raise
 * ClientOptionsAltered after SelectedIndexChanged.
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
    /// An alternative implementation of the framework's <see cref="DropDownList"/> control with
    /// additional built-in controls for enhanced usability.
    /// <remarks>
    /// The HTML for this control is in the CSS without ids in the markup.
    /// </remarks>
    /// </summary>
    [ToolboxData("<{0}:DropDownList runat=server></{0}:BriskDropDownList>")]
    public class DropDownList : System.Web.UI.WebControls.DropDownList, IPostBackDataHandler
    {
        #region Public Constructors

        /// <summary>
        /// Only configures the extenders; they are not yet children, because IDs and targets depend
        /// on ID and UniqueID, which OnInit reads.
        /// </summary>
        public DropDownList()
        {
            CssClass = "BriskSelect";

            __MostRecentlyUsed = new ListMostRecentlyUsedExtender();
            __MostRecentlyUsed.CssClass = __MruCssClassName;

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
        /// Handlers live in the control's Events list under a per-instance key and are invoked by
        /// OnClientOptionsAltered.
        /// </summary>
        public event EventHandler ClientOptionsAltered
        {
            add { Events.AddHandler(__ClientOptionsAltered_EventKey, value); }
            remove { Events.RemoveHandler(__ClientOptionsAltered_EventKey, value); }
        }

        #endregion Public Events

        #region Protected Properties

        /// <summary>
        /// For a ClientID of "Main_List" the field is named "Main_List__ClientState"; both the form
        /// read and the hidden-field registration use this name.
        /// </summary>
        protected string ClientStateFieldName
        {
            get { return ClientID + "__ClientState"; }
        }

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        /// Read in OnInit, so a value above zero must be set before initialization (for example in
        /// markup) for the MRU extender to be added at all.
        /// </summary>
        [DefaultValue(0)]
        public virtual int MruMax
        {
            get { return __MostRecentlyUsed.MruMax; }
            set { __MostRecentlyUsed.MruMax = value; }
        }

        [DefaultValue("")]
        public virtual string MruCssClass
        {
            get { return __MostRecentlyUsed.CssClass; }
            set { __MostRecentlyUsed.CssClass = value; }
        }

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

        #endregion Public Properties

        #region Public Methods

        public override bool AutoPostBack
        {
            get
            {
                return base.AutoPostBack;
            }
            set
            {
                // The attribute keeps the first value assigned; later assignments change only the
                // base property.
                if (Attributes["autoPostBack"] == null)
                {
                    Attributes.Add("autoPostBack", value.ToString());
                }

                base.AutoPostBack = value;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// The base list control's collection cannot hold children; a normal collection lets OnInit
        /// add the extenders.
        /// </summary>
        protected override ControlCollection CreateControlCollection()
        {
            return new ControlCollection(this);
        }

        protected virtual void OnClientOptionsAltered(EventArgs e)
        {
            var handler = Events[__ClientOptionsAltered_EventKey] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// base.OnInit runs first so ID and UniqueID are settled before they are copied into the
        /// extender IDs and targets.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            __MostRecentlyUsed.ID = ID + "__LMRUE";
            __MostRecentlyUsed.TargetControlID = UniqueID;
            if (MruMax > 0)
            {
                Controls.Add(__MostRecentlyUsed);
            }

            __Styling.ID = ID + "__LSE";
            __Styling.TargetControlID = UniqueID;
            Controls.Add(__Styling);

            __ToolTip.ID = ID + "__LTTE";
            __ToolTip.TargetControlID = UniqueID;
            Controls.Add(__ToolTip);

            __TypeAhead.ID = ID + "__LTAE";
            __TypeAhead.TargetControlID = UniqueID;
            Controls.Add(__TypeAhead);
        }

        /// <summary>
        /// Commands are separated by "@@@" and fields by "||"; "removed||7" removes the item whose
        /// value is "7". Removal runs here, after LoadPostData has already appended "added"
        /// commands.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // things changed on the client if the client state has changed
            var clientState = Context.Request.Form[ClientStateFieldName];
            if (!string.IsNullOrEmpty(clientState))
            {
                var clientStateChanges = clientState.Split(new[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
                if (clientStateChanges != null && clientStateChanges.Length > 0)
                {
                    for (var i = 0; i < clientStateChanges.Length; i++)
                    {
                        var commandParts = clientStateChanges[i].Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        if (commandParts.Length > 1 && commandParts[0].Equals("removed"))
                        {
                            Items.Remove(Items.FindByValue(commandParts[1]));
                        }
                    }

                    // Set whenever at least one non-empty command segment arrived, even if none
                    // was a removal.
                    __OptionsAlteredClientSide = true;
                }
            }
        }

        /// <summary>
        /// The field is re-registered empty on every render, so each postback carries only the
        /// changes made since the page was last rendered.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // save client state
            Page.ClientScript.RegisterHiddenField(ClientStateFieldName, "");
        }

        /// <summary>
        /// Children render after the select, so the extenders' output follows the list in the
        /// markup.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            RenderChildren(writer);
        }

        #endregion Protected Methods

        #region Private Fields

        /// <summary>
        /// Default CSS class names applied by the constructor; the public CSS properties overwrite
        /// them on the extenders.
        /// </summary>
        private const string __MruCssClassName = "LMRUE_MRU__default";
        private const string __NormalCssClassName = "LSE_Normal__default";
        private const string __SelectedCssClassName = "LSE_Selected__default";
        private const string __TypeAheadCssClassName = "LTAE_SearchMatch__default";

        private ListMostRecentlyUsedExtender __MostRecentlyUsed;
        private ListStylingExtender __Styling;
        private ListToolTipExtender __ToolTip;
        private ListTypeAheadExtender __TypeAhead;

        /// <summary>
        /// Written by LoadPostData and OnLoad, read by RaisePostDataChangedEvent to decide whether
        /// ClientOptionsAltered is raised.
        /// </summary>
        private bool __OptionsAlteredClientSide = false;

        private readonly object __ClientOptionsAltered_EventKey = new object();

        #endregion Private Fields

        #region IPostBackDataHandler Members

        /// <summary>
        /// The posted selection is resolved against Items as they stand, before client-added
        /// options are appended below.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var controlChanged = false;

            var selectedItem = postCollection[postDataKey];
            if (selectedItem != null)
            {
                var newSelectedListItem = Items.FindByValue(selectedItem);
                var newSelectedIndex = Items.IndexOf(newSelectedListItem);
                if (SelectedIndex != newSelectedIndex)
                {
                    SelectedIndex = newSelectedIndex;
                    controlChanged = true;
                }
            }

            // things changed on the client if the client state has changed
            var clientState = postCollection[ClientStateFieldName];
            if (!string.IsNullOrEmpty(clientState))
            {
                // An "added" command carries text then value, e.g. "added||Seven||7" creates an
                // item with text "Seven" and value "7"; segments with fewer than three fields are
                // skipped.
                var clientStateChanges = clientState.Split(new[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
                if (clientStateChanges != null && clientStateChanges.Length > 0)
                {
                    for (var i = 0; i < clientStateChanges.Length; i++)
                    {
                        var commandParts = clientStateChanges[i].Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        if (commandParts.Length > 2 && commandParts[0].Equals("added"))
                        {
                            var newListItem = new ListItem(commandParts[1], commandParts[2]);
                            Items.Add(newListItem);
                        }
                    }

                    // Any client state at all reports a change, so the page calls
                    // RaisePostDataChangedEvent even when the selection did not move.
                    controlChanged = true;
                    __OptionsAlteredClientSide = true;
                }
            }

            return controlChanged;
        }

        /// <summary>
        /// Raises SelectedIndexChanged every time it is called, then ClientOptionsAltered only when
        /// client state was posted.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnSelectedIndexChanged(EventArgs.Empty);
            if (__OptionsAlteredClientSide)
            {
                OnClientOptionsAltered(EventArgs.Empty);
            }
        }

        #endregion IPostBackDataHandler Members
    }
}
