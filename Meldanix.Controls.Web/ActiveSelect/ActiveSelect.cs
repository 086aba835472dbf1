using Meldanix.Applications.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Xml;
namespace Meldanix.Controls.Web.ActiveSelect
{
    /// <summary>
    /// The ActiveSelect is a multi-selection web control. As with all web controls based on our ClientScript framework it uses
    /// both client scripts and server code to create and control the component. This means that you must setup your
    /// environment to use our related feature set.
    /// You add items to the ActiveSelect in one of two ways: by calling its AddFromXml() method with properly constructed
    /// XML command markup or by setting the entire ActiveSelect's inner contents to properly constructed XML command
    /// markup command markup in the .ASPX file.
    /// </summary>
    [ParseChildren(false)]
    public class ActiveSelect : ClientScriptFactoryControl, ICollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveSelect"/> class.
        /// </summary>
        public ActiveSelect()
            : base()
        {
            // Both lists must exist before the property setters below run, and before any items
            // are added.
            m_items = new ArrayList();
            m_selectedItems = new ArrayList();

            AllowMultipleSelection = true;
            AutoSort = false;
            DoubleClickSelectAll = true;
            Enabled = true;
            // Property values are stored as control attributes, so every default here is rendered
            // to the client.
            MaxDropDownCount = Meldanix.Applications.Web.Configuration.MaxDropDownCount;
            MaxHistoryCount = 0;
            RowCount = 1;
            Width = "100%";
        }

        /// <remarks>
        /// <p>Adds ActiveSelectItems to the control according to the supplied XML string.  The string is expected
        /// to contain a sequence of &lt;item>...&lt;/item> commands.</p>
        /// <p>This method should only be called before the control is rendered.</p>
        /// </remarks>
        /// <param name="xml">The XML string containing item commands to add to the control.</param>
        public virtual void AddFromXml(string xml)
        {
            XmlDocument document = new XmlDocument();
            // The fragment is wrapped in a single root, because the supplied XML is a sequence of
            // sibling item elements.
            SecureXmlDocument.SecureLoadXml(document, string.Format("<items>{0}</items>", xml));

            XmlNodeList itemNodeList = document.SelectNodes("/items/item");
            foreach (XmlNode itemNode in itemNodeList)
            {
                // Add records a selected item and hooks its selection events.
                Add(ActiveSelectItem.FromXmlNode(itemNode));
            }
        }


        /// <summary>
        /// Gets or sets a flag indicating whether this control allows multiple item selection.
        /// </summary>
        public bool AllowMultipleSelection
        {
            get
            {
                // A missing attribute converts to false.
                return Convert.ToBoolean(Attributes["allowMultipleSelection"]);
            }

            set
            {
                Attributes["allowMultipleSelection"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether to automatically sort the ActiveSelect's items when creating the drop down list in
        /// single-select mode.
        /// </summary>
        /// <remarks>
        /// When using multi-select mode this flag does nothing.  Multi-select mode will always display the ActiveSelectItems in
        /// the order in which they exist within the control.
        /// </remarks>
        public virtual bool AutoSort
        {
            get
            {
                return Convert.ToBoolean(Attributes["autoSort"]);
            }

            set
            {
                Attributes["autoSort"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this control allows double clicking to select all items in the ActiveSelect.
        /// </summary>
        public bool DoubleClickSelectAll
        {
            get
            {
                return Convert.ToBoolean(Attributes["doubleClickSelectAll"]);
            }
            set
            {
                Attributes["doubleClickSelectAll"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this control is enabled.  Setting this flag to false
        /// will disable the ActiveSelect.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Enabled is decided only by whether a "disabled" attribute exists; setting true
                // removes it.
                return Attributes["disabled"] == null;
            }
            set
            {
                Attributes["disabled"] = (value ? null : bool.TrueString);
            }
        }

        /// <summary>
        /// Gets the HTML string to be rendered to the client representing the items within the ActiveSelect.
        /// </summary>
        public string Html
        {
            get
            {
                EnsureItems();
                if (m_html == null)
                {
                    // The rendered item HTML is cached; Add and Remove clear the cache by setting
                    // m_html to null.
                    m_html = RenderItems();
                }
                return m_html;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of rows to be displayed by the control when its drop down list has expanded.
        /// </summary>
        public long MaxDropDownCount
        {
            get
            {
                return Convert.ToInt64(Attributes["maxDropDownCount"]);
            }
            set
            {
                Attributes["maxDropDownCount"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of entries to keep in the drop down list history.  Entries in the history are used to
        /// help keep the drop-down list sorted with the most recent/most often selected item at the beginning of the list.
        /// </summary>
        /// <remarks>
        /// In order to keep the drop-down list sorted with the most recent/most often selected items at the beginning of the list the
        /// client needs to keep a history of selections.  The MaxHistoryCount flag controls the length of this history list.  If the
        /// value of this property is changed an immediate trim of the history list will be triggered.  Setting this value to 0
        /// will disable the use of history.
        /// </remarks>
        public long MaxHistoryCount
        {
            get
            {
                return Convert.ToInt64(Attributes["maxHistoryCount"]);
            }
            set
            {
                Attributes["maxHistoryCount"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the percentage height of the ActiveSelect.
        /// </summary>
        public double PercentageHeight
        {
            get
            {
                double result = -1;
                string height = Attributes.CssStyle["height"];
                // Expects a value such as "50%": the last character is dropped and the rest is
                // parsed. No height, or one of a single character, gives -1.
                if (height != null && height.Length > 1)
                {
                    height = height.Substring(0, height.Length - 1);
                    result = Convert.ToDouble(height);
                }
                return result;
            }
            set
            {
                string height = null;
                // -1 is the sentinel that clears the height; any other value must lie between 0
                // and 100.
                if (value != -1)
                {
                    if (value < 0 || value > 100)
                    {
                        throw new ArgumentOutOfRangeException("PercentageHeight", value, "must be -1 or between 0 and 100.");
                    }
                    height = value.ToString() + "%";
                }
                Attributes.CssStyle["height"] = height;
                // The height is written both as a CSS style and as a plain attribute.
                Attributes["height"] = height;
            }
        }

        /// <summary>
        /// Gets or sets the number of rows to display within the control.  Setting the value to a number
        /// greater than 1 will make the control display in multiselect mode.  Setting the row count to 1
        /// will cause the control to behave like a traditional, single-select, dropdown list.
        /// </summary>
        public long RowCount
        {
            get
            {
                return Convert.ToInt64(Attributes["rowCount"]);
            }
            set
            {
                // Zero and negative values are rejected; 1 means single-select drop-down, and
                // anything above 1 means the multi-select list.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("RowCount", value, "RowCount must be greater than 0.");
                }
                else
                {
                    Attributes["rowCount"] = value.ToString();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the control specified either in pixels or percentages.  It is the client side component's
        /// responsibility to handle either <i>pixel</i> or <i>percentage</i> values.
        /// </summary>
        public string Width
        {
            get
            {
                return Attributes.CssStyle["width"];
            }
            set
            {
                Attributes.CssStyle["width"] = value;
            }
        }

        #region Abstract Methods (to be implemented, and called, in layered classes)

        /// <summary>
        /// Adds ActiveSelectItems to to the control.  This method must be called before the Html property or
        /// RenderItems(HtmlTextWriter writer) method are called otherwise the ActiveSelect will not contain
        /// any items.
        /// </summary>
        protected virtual void AddItems() { }

        #endregion

        /// <summary>
        /// Checks parsed child controls adding any contained xml ActiveSelectItems.
        ///
        /// This method is called by the ASP.NET parsing infrastructure.
        /// </summary>
        /// <param name="obj">Parsed child object.</param>
        protected override void AddParsedSubObject(object obj)
        {
            LiteralControl literal = obj as LiteralControl;
            if (literal != null)
            {
                // Literal inner text in the markup is parsed as item XML, so it has to be
                // well-formed item elements.
                AddFromXml(literal.Text);
            }

            base.AddParsedSubObject(obj);
        }

        /// <summary>
        /// Overrides the control's OnInit method to register the control's load time events.
        /// </summary>
        /// <param name="e">An EventArgs object.</param>
        protected override void OnInit(EventArgs e)
        {
            Load += new EventHandler(ActiveSelect_Load);
            base.OnInit(e);
        }

        /// <summary>
        /// Renders the control's inner contents based on its configuration.
        /// </summary>
        /// <param name="writer">The HTML writer object.</param>
        protected override void RenderInnerContent(HtmlTextWriter writer)
        {
            // The layout depends only on RowCount and not on AllowMultipleSelection.
            if (RowCount > 1)
            {
                RenderMultipleSelectList(writer);
            }
            else
            {
                RenderSingleSelectList(writer);
            }
            base.RenderInnerContent(writer);
        }

        /// <summary>
        /// Renders the control's ActiveSelectItems.
        /// </summary>
        /// <param name="writer">The HTML Writer object.</param>
        protected virtual void RenderItems(HtmlTextWriter writer)
        {
            EnsureItems();
            if (AutoSort)
            {
                // A sort reorders m_items itself, so later indexes, including the selected ranges,
                // refer to the sorted order.
                m_items.Sort(Comparer<ActiveSelectItem>.Create(delegate(ActiveSelectItem x, ActiveSelectItem y) { return String.Compare(x.Name, y.Name); }));
            }
            foreach (ActiveSelectItem item in this)
            {
                item.Render(writer);
            }
        }

        /// <summary>
        /// Renders the control in multiple select mode.
        /// </summary>
        /// <param name="writer">The HTML Writer object.</param>
        protected virtual void RenderMultipleSelectList(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width);
            // PercentageHeight is -1 when no height is set, and then the list has no height style.
            if (PercentageHeight != -1)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, PercentageHeight.ToString() + "%");
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Id, GetSubClientID("multipleSelect"));
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "MultipleInput");
            writer.AddStyleAttribute("border", "1px solid #8F9190");
            writer.AddAttribute("role", "listbox");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
                        RenderItems(writer);
            writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the control's outer-most half-open and half-close 'div' element.  This method will
        /// have applied the attributes and style attributes applied via the ClientScriptControl's
        /// Attributes property.
        /// </summary>
        /// <param name="writer">The HTML writer object.</param>
        protected override void RenderOuterElement(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ActiveSelect");
            writer.AddStyleAttribute("float", MeldanixWebUtility.InvertableLeft);
            if (RowCount == 1)
            {
                writer.AddStyleAttribute("height", "30px");
            }

            base.RenderOuterElement(writer);
        }

        /// <summary>
        /// Renders the control in single select mode.
        /// </summary>
        /// <param name="writer">The HTML Writer object.</param>
        protected virtual void RenderSingleSelectList(HtmlTextWriter writer)
        {
            // The content.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, GetSubClientID("content"));
            // The items are rendered into a hidden div that the client script copies into the
            // drop-down iframe.
            writer.AddStyleAttribute("display", "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderItems(writer);
            writer.RenderEndTag();

            // The IFrame holding the drop-down list.
            writer.AddAttribute("scrolling", "no");
            writer.AddAttribute("dir", Meldanix.Applications.Web.Utilities.Locale.IsRTL ? "rtl" : "ltr");
            writer.AddAttribute("frameborder", "0");
            writer.AddStyleAttribute("z-index", "10000");
            writer.AddStyleAttribute("border", "1px solid #8F9190");
            writer.AddStyleAttribute("visibility", "hidden");
            writer.AddStyleAttribute("position", "absolute");
            writer.AddStyleAttribute("top", "20px");

            // Only browsers other than Firefox and Chrome give the iframe a src, pointing to
            // blank.aspx.
            if (Context.Request.GetBrowserType() != BrowserType.Firefox &&
                    Context.Request.GetBrowserType() != BrowserType.Chrome)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, GetServerPath("/blank.aspx"));
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Id, GetSubClientID("dropdown"));
            writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
            writer.RenderEndTag();

            // The single-select "dropdown"
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "SingleInput");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, GetSubClientID("input"));
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "Input Unselected");
                writer.AddAttribute("role", "combobox");
                writer.AddStyleAttribute("margin-" + MeldanixWebUtility.InvertableRight, "16px");
                writer.AddStyleAttribute("height", "16px");
                writer.AddStyleAttribute("border", "1px solid #053657");
                if (!Enabled)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "true");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.RenderEndTag();

                writer.AddAttribute(HtmlTextWriterAttribute.Id, GetSubClientID("button"));
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "Button rtl-flip-horizontal");
                writer.AddStyleAttribute("height", "20px");
                writer.AddStyleAttribute("float", MeldanixWebUtility.InvertableRight);
                if (!Enabled)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "true");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.RenderEndTag();
            }

            writer.RenderEndTag();

        }

        #region Private Methods

        /// <summary>
        /// Handles the control's Load time events.  This method registers the component's client scripts and client factory with the
        /// special hidden-from-ASP.NET's view Script manager.
        /// </summary>
        /// <param name="sender">The event sender, in this case the ActiveSelect object.</param>
        /// <param name="e">The event's EventArgs object.</param>
        private void ActiveSelect_Load(object sender, EventArgs e)
        {
            RegisterClientScript("/Scripts/ServerSideAccess.js", false);
            RegisterClientScript("/Scripts/ClassSwapper.js", false);

            RegisterClientFactory(
                "/Scripts/ActiveSelect.js",
                "__activeSelect.create",
                new FactoryParameterRenderer(RenderFactoryParameters));

            // Expires = -1 marks the response as already expired, so the browser does not reuse a
            // cached copy of the page.
            Context.Response.Expires = -1;
        }

        /// <summary>
        /// This method will check the selection state of the supplied ActiveSelectItem and attach it for active change notifications to
        /// the ActiveSelect if indicated.
        /// </summary>
        /// <param name="item">The ActiveSelectItem item to check and attach to.</param>
        private void CheckAndAttachSelected(ActiveSelectItem item)
        {
            // An item that is already selected is recorded now, because its SelectionChanged event
            // fires only when the state changes later.
            if (item.Selected)
            {
                item_SelectionChanged(item, true);
            }
            item.SelectionChanged += new SelectionChangeHandler(item_SelectionChanged);
        }

        /// <summary>
        /// Ensures all ActiveSelectItems are added to the ActiveSelect
        /// This will add expression-builder added items or items added
        /// by a derived class.
        /// </summary>
        private void EnsureItems()
        {
            // AddItems runs at most once until ItemsDirty is set again; derived classes set the
            // flag so their items are added lazily.
            if (ItemsDirty)
            {
                AddItems();
                ItemsDirty = false;
            }
        }

        /// <summary>
        /// Chandes the selected state of the ActiveSelectItem.  In addition, this method will also add or remove this
        /// item to or from the lest of selected items kept by the ActiveSelect.
        ///
        /// This method is an event handler for ActiveSelectItems.
        /// </summary>
        /// <param name="item">The ActiveSelectItem object the selection is changing for.</param>
        /// <param name="selected">The selected state for the ActiveSelectItem.</param>
        private void item_SelectionChanged(ActiveSelectItem item, bool selected)
        {
            if (selected)
            {
                // No duplicate check is made here. The item's Selected setter raises the event
                // only on a real change, which keeps duplicates from being added.
                m_selectedItems.Add(item);
            }
            else
            {
                m_selectedItems.Remove(item);
            }
        }

        /// <summary>
        /// RenderFactoryParameters renders the component selected ranges to the client scripts.
        /// </summary>
        /// <param name="writer">The EventArgs object.</param>
        private void RenderFactoryParameters(HtmlTextWriter writer)
        {
            // Selected items are turned into index ranges. For example, selected items at 2, 3, 4
            // and 7 render as ", [[2, 4], [7, 7]]".
            SelectionRangeList list = new SelectionRangeList();
            foreach (ActiveSelectItem item in m_selectedItems)
            {
                // IndexOf returns -1 for a selected item that is not in m_items.
                list.Add(m_items.IndexOf(item));
            }
            // A comma is written first, because this output is appended to the factory call's
            // argument list.
            writer.Write(string.Format(", {0}", list));
        }

        /// <summary>
        /// A simple wrapper over the base.RenderItems(HtmlTextWriter writer) method that produces a HTML string rather than writing the
        /// HTML to an HtmlTextWriter object.
        /// </summary>
        /// <returns>A string containing the ActiveSelect's HTML.</returns>
        private string RenderItems()
        {
            StringWriter sw = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(sw);
            RenderItems(writer);
            return sw.ToString();
        }

        #endregion

        #region Private Properties

        /// <summary>Gets or sets a flag indicating whether the ActiveSelectItems within this control are dirty.  AddItems() will be called
        /// in the EnsureItems() method when this property flag is set.</summary>
        protected bool ItemsDirty
        {
            get
            {
                return m_itemsDirty;
            }
            set
            {
                m_itemsDirty = value;
            }
        }

        #endregion

        #region Private Fields

        private string m_html = null;
        private ArrayList m_items = null;
        private bool m_itemsDirty = false;
        private ArrayList m_selectedItems = null;

        #endregion

        #region ICollection Members

        /// <summary>
        /// Gets a flag indicating whether this instance of the ActiveSelect is synchronized
        /// with respect to threading.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return m_items.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets the number of ActiveSelectItem instances contained in the ActiveSelect.
        /// </summary>
        public int Count
        {
            get
            {
                EnsureItems();
                return m_items.Count;
            }
        }

        /// <summary>
        /// Copies the contents of this instance of the ActiveSelect to the supplied
        /// array.
        /// </summary>
        /// <param name="array">The Array to hold the copy of the ActiveSelect's items.</param>
        /// <param name="index">The index at which to start coping the ActiveSelect's contents
        /// to the supplied Array.</param>
        public void CopyTo(Array array, int index)
        {
            EnsureItems();
            m_items.CopyTo(array, index);
        }

        /// <summary>
        /// Gets the object on which to synchronize threads for synchronized enumerations.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return m_items.SyncRoot;
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets an enumerator object for the ActiveSelect.
        /// </summary>
        /// <returns>An Enumerator object implementing the IEnumerator interface for the ActiveSelect.</returns>
        public IEnumerator GetEnumerator()
        {
            EnsureItems();
            return m_items.GetEnumerator();
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Add does not run EnsureItems; it hooks the item's selection events.
        /// </summary>
        public int Add(ActiveSelectItem value)
        {
            m_html = null;
            CheckAndAttachSelected(value);
            return m_items.Add(value);
        }

        /// <summary>
        /// Gets the ActiveSelectItem at the specified index.
        /// </summary>
        public ActiveSelectItem this[int index]
        {
            get
            {
                EnsureItems();
                return m_items[index] as ActiveSelectItem;
            }
        }

        /// <summary>
        /// Clears the elements of the ActiveSelect.  After this method returns the
        /// ActiveSelect will contain zero (0) items.
        /// </summary>
        public void Clear()
        {
            // The loop runs backwards, so removing items does not shift the indexes still to be
            // visited.
            for (int i = m_items.Count - 1; i >= 0; i--)
            {
                Remove(m_items[i] as ActiveSelectItem);
            }
        }

        /// <summary>
        /// Returns a value indicating whether the ActiveSelect contains the specified ActiveSelectItem.
        /// </summary>
        /// <param name="value">The ActiveSelectItem to check for in the ActiveSelect.</param>
        /// <returns>A value indicating whether the ActiveSelect contains the specified ActiveSelectItem.</returns>
        public bool Contains(ActiveSelectItem value)
        {
            EnsureItems();
            return m_items.Contains(value);
        }

        /// <summary>
        /// Determines the index of the specified ActiveSelectItem in the collection.
        /// </summary>
        /// <param name="value">The ActiveSelectItem for which index is to be determined.</param>
        public int IndexOf(ActiveSelectItem value)
        {
            EnsureItems();
            return m_items.IndexOf(value);
        }

        /// <summary>
        /// Removes the specified ActiveSelectItem from the ActiveSelect.
        /// </summary>
        /// <param name="value">The ActiveSelectItem to remove.</param>
        public void Remove(ActiveSelectItem value)
        {
            m_html = null;
            m_items.Remove(value);
            if (m_selectedItems.Contains(value))
            {
                m_selectedItems.Remove(value);
            }
            // Detaching with a new delegate instance works, because delegate equality compares
            // target and method.
            value.SelectionChanged -= new SelectionChangeHandler(item_SelectionChanged);
        }

        /// <summary>
        /// Removes the ActiveSelectItem at the specified index.
        /// </summary>
        /// <param name="index">The index of the ActiveSelectItem to remove from the ActiveSelect.</param>
        public void RemoveAt(int index)
        {
            ActiveSelectItem item = m_items[index] as ActiveSelectItem;
            Remove(item);
        }

        #endregion
    }
}
