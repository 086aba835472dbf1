using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Base element for every tag in the model. Attributes, classes, styles and data attributes
    /// live in separate collections and are merged into the tag only at render time.
    /// </summary>
    public class HTMLElement : IHtmlElement
    {
        /// <summary>
        /// Tag names that take no closing tag. Nothing in this class reads the list; void rendering
        /// is selected by deriving from HTMLVoidElement.
        /// </summary>
        public static readonly string[] VOID_ELEMENTS = { "area", "base", "br", "col", "hr", "img", "input", "link", "meta", "param", "command", "keygen" };

        protected HTMLAttributeCollection _attributes;

        private IHtmlPage _page;
        private IHtmlElement _parent;

        protected HTMLDataAttributeCollection _data;
        protected HTMLStyleCollection _styles;
        protected HTMLClassCollection _class;
        protected HTMLElementCollection _children;

        /// <summary>
        ///     A private constructor to ensure the default values of the fields are populated.
        ///     This constructor will be called by all other constructors in this class.
        /// </summary>
        private HTMLElement ()
        {
            _attributes = new HTMLAttributeCollection ();
            _styles = new HTMLStyleCollection ();
            _data = new HTMLDataAttributeCollection ();
            _class = new HTMLClassCollection ();
            // The child collection keeps this element as its owner so that added children get
            // their Parent and Page from it.
            _children = new HTMLElementCollection (this);
        }

        public HTMLElement (string tagname) : this ()
        {
            Tagname = tagname;
        }

        public HTMLElement (string tagname, HTMLPage page) : this (tagname)
        {
            _page = page;
        }

        #region Properties

        /// <summary>
        ///     The unique identifier attribute of the element
        /// </summary>
        public string ID
        {
            get => getAttributeValue<string> ("id");
            set => setAttributeValue ("id", value);
        }

        /// <summary>
        ///     A property that provides access to the attributes of the element
        /// </summary>
        public HTMLAttributeCollection Attributes
        {
            get => _attributes;
            internal set => _attributes = value;
        }

        /// <summary>
        ///     A property that provide access to the parent page of the element.
        /// </summary>
        public IHtmlPage Page
        {
            // Resolution order is: the element itself if it is a page, then an explicitly set
            // page, then the parent's page. A detached element with no page returns null.
            get => this as IHtmlPage ?? _page ?? Parent?.Page;
            set => _page = value;
        }

        /// <summary>
        ///     A property that provides access to the parent element
        /// </summary>
        public IHtmlElement Parent
        {
            get => _parent;
            set
            {
                if (_parent != value)
                {
                    _parent = value;
                }
            }
        }

        /// <summary>
        ///     A property that contains the tag name/element identifier of the HTML element
        /// </summary>
        public string Tagname { get; private set; }

        /// <summary>
        ///     A property that contains the <tt>innerHTML</tt> of the element.
        ///     Should only be used on non-void elements.  If used on a void element this value will be ignored when rendering.
        /// </summary>
        public virtual string InnerHTML { get; set; }

        /// <summary>
        ///     A property that contains the <tt>innerText</tt> of the element. Input value is encoded and setting this
        ///     property also sets the value of <see cref="InnerHTML"/>.
        ///     Should only be used on non-void elements.  If used on a void element this value will be ignored when rendering.
        /// </summary>
        public virtual string InnerText
        {
            // Reads back by decoding InnerHTML, so text set here round-trips. Markup assigned
            // directly to InnerHTML comes back with its entities decoded.
            get => HttpUtility.HtmlDecode(InnerHTML);
            // Encoding on set means "<b>" is stored as "&lt;b&gt;" and renders as literal text,
            // not a tag.
            set => InnerHTML = HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        ///     A property that provides access to the <tt>ClassList</tt> of the HTML element
        /// </summary>
        public HTMLClassCollection Class
        {
            get => _class;
            private set => _class = value;
        }

        /// <summary>
        ///     A property that provides access to the <tt>DataSet</tt> of the HTML element
        /// </summary>
        public HTMLDataAttributeCollection Data
        {
            get => _data;
            private set => _data = value;
        }

        /// <summary>
        ///     A property that provides access to the text direction for the HTML element
        /// </summary>
        public HTMLEnumerations.RenderDirection? Dir
        {
            get => getAttributeValue<HTMLEnumerations.RenderDirection?> ("dir");
            set => setAttributeValue ("dir", value);
        }

        /// <summary>
        ///     A property that provides access to the indicator of whether the HTML element is draggable
        /// </summary>
        public bool? Draggable
        {
            get => getAttributeValue<bool?> ("draggable");
            set => setAttributeValue ("draggable", value);
        }

        /// <summary>
        ///     A property that provides access to the text language of the HTML element
        /// </summary>
        public System.Globalization.CultureInfo Language
        {
            get => getAttributeValue<System.Globalization.CultureInfo> ("lang");
            set => setAttributeValue ("lang", value);
        }

        /// <summary>
        ///     A property that provides access to the <tt>StyleDeclaration</tt> of the HTML element
        /// </summary>
        public HTMLStyleCollection Styles
        {
            get => _styles;
            private set => _styles = value;
        }

        /// <summary>
        ///     A property that provides access to the indicator of whether the HTML element is focusable and the order of the
        ///     element in the focusable loop.
        /// </summary>
        public int? TabIndex
        {
            get => getAttributeValue<int?> ("tabindex");
            set => setAttributeValue ("tabindex", value);
        }

        /// <summary>
        ///     A property that provides access to the title/tooltip of this HTML element
        /// </summary>
        public string Title
        {
            get => getAttributeValue<string> ("title");
            set => setAttributeValue ("title", value);
        }

        /// <summary>
        ///     A property that provides access to any child HTML elements
        /// </summary>
        public virtual HTMLElementCollection Children
        {
            get => _children;
            internal set => _children = value;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     A method that adds a child element to this element
        /// </summary>
        /// <param name="element">The element to add as a child</param>
        public virtual void AddChild (IHtmlElement element)
        {
            Children.Add (element);
        }

        /// <summary>
        ///     A method that gets the value of a previously-assigned attribute
        /// </summary>
        /// <param name="attributeName">The name of the attribute to retrieve the value from</param>
        /// <returns>The attribute value if available; otherwise the default value for the <typeparamref name="T" /> type.</returns>
        protected T getAttributeValue<T> (string attributeName)
        {
            object value = null;

            // A missing key yields default(T), so non-nullable properties read as false or 0 when
            // unset rather than throwing.
            if (!_attributes.TryGetValue (attributeName, out value))
            {
                return default (T);
            }

            // This is a direct cast, not a conversion. It throws InvalidCastException if the
            // stored object is not a T, for example after PreRenderAttributes has replaced an enum
            // value with its string form.
            return (T) value;
        }

        /// <summary>
        ///     A method that is used to set the value of a specified attribute
        /// </summary>
        /// <param name="attributeName">The name of the attribute to set the value of.  This value cannot be null or empty.  A new attribute will be created if it is not already contained within the current set of attributes.</param>
        /// <param name="value">The value to set the specified attribute to.  If this value is null then the attribute will be removed from the collection of attributes that are to be rendered at runtime.</param>
        protected void setAttributeValue (string attributeName, object value)
        {
            // Removing first turns the later Add into an overwrite; a plain Dictionary.Add would
            // throw on a duplicate key.
            if (_attributes.ContainsKey (attributeName))
            {
                _attributes.Remove (attributeName);
            }

            // A null value leaves the attribute removed, which is how properties clear an
            // attribute. Empty strings and false are not filtered here but by
            // HTMLAttributeCollection.Add.
            if (value != null)
            {
                _attributes.Add (attributeName, value);
            }
        }

        protected string getReflectedDefaultValue (object field)
        {
            // Reads the DefaultValueAttribute on the enum member named by the field's ToString().
            // A value that is not a single named member, such as a combined or undefined value,
            // makes GetField return null and this line throw.
            System.ComponentModel.DefaultValueAttribute[] attributes = (System.ComponentModel.DefaultValueAttribute[]) field.GetType ().GetField (field.ToString ()).GetCustomAttributes (typeof (System.ComponentModel.DefaultValueAttribute), false);

            if (attributes != null && attributes.Length > 0)
            {
                return attributes [0].Value.ToString ();
            }

            return null;
        }

        internal List<T> GetReflectedTypes<T> (Type t) where T : Attribute
        {
            List<T> output = new List<T> ();
            // Matches the exact attribute type only, so attributes derived from T are not
            // returned.
            IEnumerable<Attribute> attributes = Attribute.GetCustomAttributes (t).Where (x => x.GetType () == typeof (T));

            if (attributes != null)
            {
                foreach (Attribute a in attributes)
                {
                    output.Add (a as T);
                }
            }

            return output;
        }

        public virtual void PreRender ()
        {
        }

        public virtual void PreRenderAttributes ()
        {
        }

        /// <summary>
        /// Attribute hooks run before PreRender so that subclasses can normalise values first.
        /// Class, attributes and styles must be added before RenderBeginTag, because the writer
        /// attaches queued attributes to the next tag it opens.
        /// </summary>
        public virtual void Render (HtmlTextWriter writer)
        {
            PreRenderAttributes ();

            PreRender ();

            RenderClass (writer);
            RenderAttributes (writer);
            RenderStyles (writer);

            writer.RenderBeginTag (Tagname);

            // Children take precedence: when any child exists, InnerHTML and InnerText are not
            // written at all.
            if (_children.Count > 0)
            {
                foreach (IHtmlElement child in _children)
                {
                    child.Render (writer);
                }
            }
            else if (InnerHTML != null)
            {
                // InnerHTML is written without encoding. Whatever was assigned to it reaches the
                // output as raw markup.
                writer.Write (new HtmlString(InnerHTML));
            }
            else if (InnerText != null)
            {
                writer.Write (new HtmlString(InnerText));
            }

            writer.RenderEndTag ();
            writer.WriteLine();
        }

        /// <summary>
        /// manualMode writes the attribute straight into an already-open tag, as HTMLVoidElement
        /// needs. Otherwise it is queued for the next RenderBeginTag.
        /// </summary>
        public virtual void RenderClass (HtmlTextWriter writer, bool manualMode = false)
        {
            string classString = String.Empty;

            foreach (String c in _class)
            {
                // Each class is prefixed with a space, so {"a","b"} builds " a b", which the Trim
                // below reduces to "a b".
                classString = String.Format ("{0} {1}", classString, c);
            }

            // trim the class string before rendering to the writer.  if a string is
            // NOT empty we should render the attribute to the output.  If this is NOT
            // done, then the tag will be rendered with a blank class attribute, which
            // can cause problems with styling via CSS/Javascript/jQuery.
            classString = classString.Trim ();

            if (classString.IsNotNullOrEmpty ())
            {
                if (manualMode)
                    writer.WriteAttribute ("class", classString, true);
                else
                    writer.AddAttribute ("class", classString);
            }
        }

        public virtual void RenderAttributes (HtmlTextWriter writer, bool manualMode = false)
        {
            foreach (string key in _attributes.Keys)
            {
                // Values are written through ToString(). A non-null value with a null ToString()
                // will throw here, and non-string objects render as their type's ToString() text.
                string value = _attributes [key].ToString ();

                if (manualMode)
                    writer.WriteAttribute (key, value, true);
                else
                    writer.AddAttribute (key, value);
            }

            foreach (string key in _data.Keys)
            {
                string value = _data [key].ToString ();

                // Empty data values are skipped, so no empty data- attribute is ever emitted.
                if (value.IsNotNullOrEmpty ())
                {
                    // Key "My Key" becomes "data-my_key". Spaces are replaced because they are not
                    // allowed in attribute names.
                    string dataKey = String.Format ("data-{0}", key.ToLowerInvariant ().Replace (' ', '_'));

                    if (manualMode)
                        writer.WriteAttribute (dataKey, HttpUtility.HtmlAttributeEncode (value));
                    else
                        writer.AddAttribute (dataKey, _data [key].ToString ());
                }
            }
        }

        public virtual void RenderStyles (HtmlTextWriter writer, bool manualMode = false)
        {
            // In manual mode the style attribute is opened and closed by hand around the
            // individual declarations, and only when at least one style exists.
            if (manualMode && _styles.Count > 0)
                writer.Write (" style=\"");

            foreach (string key in _styles.Keys)
            {
                if (manualMode)
                    writer.WriteStyleAttribute (key, _styles [key]);
                else
                    writer.AddStyleAttribute (key, _styles [key]);
            }

            if (manualMode && _styles.Count > 0)
                writer.Write ("\"");
        }

        #endregion Methods
    }
}
