/*
 * Extends an UpdatePanel with the styling and attribute surface of a WebControl. Colors, borders,
 * size, CSS class and the panel-only values such as BackImageUrl, Direction, ScrollBars and Wrap
 * all go through one lazily created PanelStyle, which keeps its values in the panel's own
 * ViewState bag. AccessKey, Enabled, TabIndex and ToolTip live instead in a private hashtable that
 * survives postbacks through control state, which OnInit registers with the page. On a full
 * render, RenderChildren queues these values as attributes on the writer before the base panel
 * writes its markup.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// UpdatePanel that also carries panel styling and WebControl-like attributes. The non-style
    /// values live in its own control state hashtable.
    /// </summary>
    public class UpdateControl : System.Web.UI.UpdatePanel, System.Web.UI.IAttributeAccessor
    {
        // Methods
        public UpdateControl() { }

        /// <summary>
        /// The stored object is cast to T, so a key must always be written with the same type it is
        /// read with.
        /// </summary>
        private T __GetControlStateProperty<T>(string key, T valueIfNull) { return (T)(this.ControlState[key] ?? valueIfNull); }
        /// <summary>
        /// Any assignment adds the key, even of null or a default such as TabIndex 0, so
        /// SaveControlState then persists the table. A stored null reads back as the getter's
        /// fallback value.
        /// </summary>
        private void __SetControlStateProperty<T>(string key, T value) { this.ControlState[key] = value; }

        /// <summary>
        /// Style attributes are queued first, then accesskey, tabindex and title. All three are
        /// written even at their defaults, for example tabindex "0" and an empty title.
        /// HtmlTextWriter attaches queued attributes to the next tag it begins.
        /// </summary>
        protected virtual void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
        {
            this.ControlStyle.AddAttributesToRender(writer);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Accesskey, this.AccessKey);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Tabindex, this.TabIndex.ToString());
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Title, this.ToolTip);

            // IsEnabled is virtual and by default just returns Enabled, so a subclass can change
            // when disabled is emitted.
            if (IsEnabled == false)
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Disabled, "disabled");
        }

        /// <summary>
        /// CopyFrom overwrites this style's values with every value set on s. A null or empty style
        /// changes nothing.
        /// </summary>
        public virtual void ApplyStyle(System.Web.UI.WebControls.Style s) { if ((s != null) && !s.IsEmpty) this.ControlStyle.CopyFrom(s); }
        /// <summary>
        /// Copies the four control-state values from a WebControl. The source's style is read only
        /// if it already exists, so the source is not made to create one, and its Attributes are
        /// not copied.
        /// </summary>
        public virtual void CopyBaseAttributes(System.Web.UI.WebControls.WebControl controlSrc)
        {
            this.AccessKey = controlSrc.AccessKey;
            this.Enabled = controlSrc.Enabled;
            this.ToolTip = controlSrc.ToolTip;
            this.TabIndex = controlSrc.TabIndex;

            if (controlSrc.ControlStyleCreated)
                this.ApplyStyle(controlSrc.ControlStyle);
        }
        /// <summary>
        /// Passing this.ViewState makes the style store its values in this panel's own state bag.
        /// The ControlStyle getter casts with as, so an override returning any other Style type
        /// yields a null style.
        /// </summary>
        protected virtual System.Web.UI.WebControls.Style CreateControlStyle() { return new System.Web.UI.WebControls.PanelStyle(this.ViewState); }

        /// <summary>
        /// A style that already exists must start tracking together with the panel so that later
        /// changes are recorded. A style created afterwards starts tracking in the ControlStyle
        /// getter instead.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (this.__ControlStyle != null)
                ((IStateManager)this.__ControlStyle).TrackViewState();
        }

        /// <summary>
        /// The style shares this control's state bag, so its values are carried by the base view
        /// state returned here.
        /// </summary>
        protected override object SaveViewState()
        {
            if (this.__ControlStyle != null)
                ((IStateManager)this.__ControlStyle).SaveViewState();
            return base.SaveViewState();
        }

        /// <summary>
        /// The base call restores the shared state bag first. Reading ControlStyle here creates the
        /// style if it does not exist yet.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (this.ControlStyle != null)
                ((IStateManager)this.ControlStyle).LoadViewState(null);
        }

        /// <summary>
        /// Must mirror SaveControlState. Slot 0 holds the base state and slot 1 holds the hashtable
        /// or null, and null becomes a fresh empty table.
        /// </summary>
        protected override void LoadControlState(object savedState)
        {
            // Expects the two-slot array built by SaveControlState. Any other shape throws on the
            // cast or the index.
            object[] numArray = (object[])savedState;
            base.LoadControlState(numArray[0]);
            this.__ControlState = (numArray[1] as Hashtable) ?? new Hashtable(8);
        }

        /// <summary>
        /// MergeWith copies only the values not already set here, unlike ApplyStyle, which
        /// overwrites them.
        /// </summary>
        public virtual void MergeStyle(System.Web.UI.WebControls.Style s) { this.ControlStyle.MergeWith(s); }
        /// <summary>
        /// Attributes are written only on a full render. During an async partial update the panel's
        /// outer element is not re-rendered.
        /// </summary>
        protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
        {
            if (!IsInPartialRendering)
            {
                AddAttributesToRender(writer);
            }
            base.RenderChildren(writer);
        }

        /// <summary>
        /// Delegates to the base Render, which writes the whole panel rather than only its
        /// children.
        /// </summary>
        protected virtual void RenderContents(System.Web.UI.HtmlTextWriter writer) { base.Render(writer); }
        /// <summary>
        /// Slot 1 stays null when nothing was set, keeping the saved state small.
        /// </summary>
        protected override object SaveControlState()
        {
            object[] numArray = new object[2];
            numArray[0] = base.SaveControlState();
            numArray[1] = null;

            if (ControlState.Count > 0)
                numArray[1] = ControlState;

            return numArray;
        }

        // Properties
        public virtual string AccessKey
        {
            get { return this.__GetControlStateProperty<string>("AccessKey", string.Empty); }
            set
            {
                // Accepts null, empty or exactly one character, for example "s". Anything longer,
                // such as "ab", throws.
                if (((value != null) && (value != string.Empty)) && (value.Length > 1))
                    throw new System.ArgumentException("The specified access key is neither a null reference (Nothing in Visual Basic), Empty nor a single character string.");

                this.__SetControlStateProperty<string>("AccessKey", value);
            }
        }

        public virtual System.Drawing.Color BackColor
        {
            get { return this.ControlStyle.BackColor; }
            set { this.ControlStyle.BackColor = value; }
        }

        public virtual string BackImageUrl
        {
            // The cast to PanelStyle holds because CreateControlStyle returns one. The same
            // applies to Direction, HorizontalAlign, ScrollBars and Wrap.
            get { return ((PanelStyle)this.ControlStyle).BackImageUrl; }
            set { ((PanelStyle)this.ControlStyle).BackImageUrl = value; }
        }

        public virtual System.Drawing.Color BorderColor
        {
            get { return this.ControlStyle.BorderColor; }
            set { this.ControlStyle.BorderColor = value; }
        }

        public virtual System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get { return this.ControlStyle.BorderStyle; }
            set { this.ControlStyle.BorderStyle = value; }
        }

        public virtual System.Web.UI.WebControls.Unit BorderWidth
        {
            get { return this.ControlStyle.BorderWidth; }
            set { this.ControlStyle.BorderWidth = value; }
        }

        /// <summary>
        /// Created on first read with room for eight entries. Keys are compared case-sensitively.
        /// Any caller can add entries, and these are then persisted along with the property values.
        /// </summary>
        public virtual Hashtable ControlState
        {
            get
            {
                if (this.__ControlState == null)
                    this.__ControlState = new Hashtable(8);

                return this.__ControlState;
            }
        }

        public virtual bool ControlStateIgnoresCase { get { return false; } }

        /// <summary>
        /// The style is created lazily on first access, and every style property goes through here.
        /// </summary>
        public virtual System.Web.UI.WebControls.Style ControlStyle
        {
            get
            {
                // Both checks prevent a second creation. The flag is what ControlStyleCreated
                // reports to callers such as CopyBaseAttributes.
                if (!this.ControlStyleCreated & (__ControlStyle == null))
                {
                    __ControlStyle = CreateControlStyle() as System.Web.UI.WebControls.PanelStyle;
                    this.__ControlStyleCreated = true;
                    // If view state tracking has already started, the new style must track too, or
                    // its changes would not be marked dirty and saved.
                    if (this.IsTrackingViewState && (__ControlStyle != null))
                        ((IStateManager)__ControlStyle).TrackViewState();
                }

                return this.__ControlStyle;
            }
        }

        public virtual bool ControlStyleCreated { get { return this.__ControlStyleCreated; } }

        public virtual string CssClass
        {
            get { return this.ControlStyle.CssClass; }
            set { this.ControlStyle.CssClass = value; }
        }

        public virtual System.Web.UI.WebControls.ContentDirection Direction
        {
            get { return ((PanelStyle)this.ControlStyle).Direction; }
            set { ((PanelStyle)this.ControlStyle).Direction = value; }
        }

        public virtual bool Enabled
        {
            // Unset reads as true, so a panel is enabled until Enabled is set to false.
            get { return this.__GetControlStateProperty<bool>("Enabled", true); }
            set { this.__SetControlStateProperty<bool>("Enabled", value); }
        }

        public virtual System.Web.UI.WebControls.FontInfo Font { get { return this.ControlStyle.Font; } }

        public virtual System.Drawing.Color ForeColor
        {
            get { return this.ControlStyle.ForeColor; }
            set { this.ControlStyle.ForeColor = value; }
        }

        public virtual System.Web.UI.WebControls.Unit Height
        {
            get { return this.ControlStyle.Height; }
            set { this.ControlStyle.Height = value; }
        }

        public virtual System.Web.UI.WebControls.HorizontalAlign HorizontalAlign
        {
            get { return ((PanelStyle)this.ControlStyle).HorizontalAlign; }
            set { ((PanelStyle)this.ControlStyle).HorizontalAlign = value; }
        }

        protected virtual bool IsEnabled { get { return this.Enabled; } }

        public virtual System.Web.UI.WebControls.ScrollBars ScrollBars
        {
            get { return ((PanelStyle)this.ControlStyle).ScrollBars; }
            set { ((PanelStyle)this.ControlStyle).ScrollBars = value; }
        }

        /// <summary>
        /// Builds a CssStyleCollection from the current style values, using this control to resolve
        /// URLs such as BackImageUrl.
        /// </summary>
        public virtual System.Web.UI.CssStyleCollection Style { get { return this.ControlStyle.GetStyleAttributes(this); } }

        public virtual short TabIndex
        {
            // Defaults to 0 when unset.
            get { return this.__GetControlStateProperty<short>("TabIndex", 0); }
            set { this.__SetControlStateProperty<short>("TabIndex", value); }
        }

        public virtual string ToolTip
        {
            get { return this.__GetControlStateProperty<string>("ToolTip", string.Empty); }
            set { this.__SetControlStateProperty<string>("ToolTip", value); }
        }

        public virtual System.Web.UI.WebControls.Unit Width
        {
            get { return this.ControlStyle.Width; }
            set { this.ControlStyle.Width = value; }
        }

        public virtual bool Wrap
        {
            get { return ((PanelStyle)this.ControlStyle).Wrap; }
            set { ((PanelStyle)this.ControlStyle).Wrap = value; }
        }

        /// <summary>
        /// Null until first use through ControlState or until LoadControlState assigns it.
        /// </summary>
        private Hashtable __ControlState;
        private const bool __ControlStateKeysIgnoreCase = false;
        private PanelStyle __ControlStyle;
        private bool __ControlStyleCreated = false;

        /// <summary>
        /// Without this registration ASP.NET never calls SaveControlState or LoadControlState, and
        /// the stored properties would not survive postbacks.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            Page.RegisterRequiresControlState(this);
            base.OnInit(e);
        }

        /// <summary>
        /// IAttributeAccessor lets the page parser store markup attributes that match no property.
        /// Both members forward to Attributes, keyed by the attribute name.
        /// </summary>
        string System.Web.UI.IAttributeAccessor.GetAttribute(string name) { return Attributes[name]; }
        void System.Web.UI.IAttributeAccessor.SetAttribute(string name, string value) { Attributes[name] = value; }
    }
}
