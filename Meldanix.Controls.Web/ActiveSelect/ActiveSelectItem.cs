using Meldanix.Applications.Web;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Globalization;
using System.Xml;

namespace Meldanix.Controls.Web.ActiveSelect
{
    /// <summary>
    /// The ActiveSelectItem class is a container for a single item within an DRANEREL ActiveSelect clientScriptFactoryControl.
    /// ActiveSelectItems contains a name, a value, several HTML attributes and a selected flag.  Clients are restricted to
    /// using a 'value' attribute for any client scripts functionality and a 'title' attribute for any purposes that the
    /// client script may need.
    ///
    /// When creating a new ActiveSelectItem it is assumed that it begins its life unselected and contains no attributes.
    /// </summary>
    public class ActiveSelectItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveSelectItem"/> class.
        /// </summary>
        public ActiveSelectItem()
            : this("", "", "")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveSelectItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <param name="value">The value.</param>
        public ActiveSelectItem(string name, string title, string value)
        {
            // The element ID is built from the value at construction time. For example, value "12"
            // gives "ActiveSelectItem_12"; setting Value later does not change the ID.
            Attributes["id"] = "ActiveSelectItem_" + value;
            Name = name;
            Title = title;
            Value = value;
            Selected = false;
            Attributes.Add("role", "option");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveSelectItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public ActiveSelectItem(string name, string value)
            : this(name, name, value)
        {
        }

        /// <remarks>
        /// Returns an ActiveSelectItem constructed from an XmlNode.
        /// </remarks>
        /// <param name="itemNode">The itemNode XmlNode containing the required information
        /// for the item.</param>
        /// <returns></returns>
        public static ActiveSelectItem FromXmlNode(XmlNode itemNode)
        {
            ActiveSelectItem item = new ActiveSelectItem();

            foreach (XmlAttribute attribute in itemNode.Attributes)
            {
                // Attribute names are matched case-insensitively. Only a "selected" value equal to
                // "true", ignoring case, selects the item; any other value leaves it unselected.
                if (string.Compare(attribute.Name, "selected", true, CultureInfo.InvariantCulture) == 0)
                {
                    if (string.Compare(attribute.Value, bool.TrueString, true, CultureInfo.InvariantCulture) == 0)
                    {
                        item.Selected = true;
                    }
                }
                else if (string.Compare(attribute.Name, "value", true, CultureInfo.InvariantCulture) == 0)
                {
                    item.Value = attribute.Value;
                    item.Attributes["id"] = "ActiveSelectItem_" + attribute.Value;
                }
                else if (string.Compare(attribute.Name, "title", true, CultureInfo.InvariantCulture) == 0)
                {
                    item.Title = attribute.Value;
                }
                else if (string.Compare(attribute.Name, "name", true, CultureInfo.InvariantCulture) == 0)
                {
                    item.Name = attribute.Value;
                }
                else
                {
                    // Any unrecognised attribute is passed through unchanged. A second "id" would
                    // be added as well, alongside the generated one.
                    item.Attributes.Add(attribute.Name, attribute.Value);
                }
            }
            // Non-empty inner text takes priority over a name attribute.
            if (itemNode.InnerText.Length > 0)
            {
                item.Name = itemNode.InnerText;
            }

            return item;
        }

        /// <summary>
        /// Renders the ActiveSelectItem to the HtmlTextWriter.
        /// </summary>
        /// <param name="writer">The HtmlTextwriter to write the ActiveSelectItem to.</param>
        public virtual void Render(HtmlTextWriter writer)
        {
            // Render Attributes to current tag.
            foreach (string key in Attributes.Keys)
            {
                writer.AddAttribute(key, Attributes[key]);
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderInnerContent(writer);
            writer.RenderEndTag();
        }

        /// <summary>
        /// Gets the collection of attributes for this ActiveSelectItem. 'title' and 'value' are
        /// considered specially reserved attribute names to the client.
        /// </summary>
        public AttributeCollection Attributes
        {
            get
            {
                return m_attributes;
            }
        }

        /// <summary>
        /// Gets or sets the name of this ActiveSelectItem.  This is typically the value displayed to the user.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this ActiveSelectItem is in the selected state.
        /// </summary>
        public bool Selected
        {
            get
            {
                // Selection is stored as the "class" attribute, so a class of "Selected" supplied
                // directly in the XML also reads as selected.
                return m_attributes["class"] == "Selected";
            }
            set
            {
                // The event fires only when the state actually changes, which keeps a listening
                // list from getting duplicate entries.
                bool oldSelected = (m_attributes["class"] == "Selected");
                m_attributes["class"] = (value ? "Selected" : "Unselected");
                // If we are actually changing selected state to the new value
                // fire the SelectionChanged event to any listeners.
                if (oldSelected != value)
                {
                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool-tip title of the ActiveSelectItem.
        /// </summary>
        public string Title
        {
            get
            {
                return m_attributes["title"];
            }
            set
            {
                m_attributes["title"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the ActiveSelectItem.  The value of an ActiveSelectItem is typically
        /// a unique string that identifies the item.
        /// </summary>
        public string Value
        {
            get
            {
                return m_attributes["value"];
            }
            set
            {
                m_attributes["value"] = value;
            }
        }

        /// <summary>
        /// Renders the inner content of the ActiveSelectItem.
        /// </summary>
        /// <param name="writer">The HtmlTextwriter containing the ActiveSelectItem to write to.</param>
        protected virtual void RenderInnerContent(HtmlTextWriter writer)
        {
            RenderName(writer);
        }

        /// <summary>
        /// Renders the name of the ActiveSelectItem.
        /// </summary>
        /// <param name="writer">The HtmlTextwriter containing the ActiveSelectItem to write to.</param>
        protected virtual void RenderName(HtmlTextWriter writer)
        {
            // An empty name renders as a non-breaking space so the row keeps its height; any other
            // name is HTML-encoded.
            string name = Name.Length == 0 ? "&nbsp;" : HttpUtility.HtmlEncode(Name);
            writer.Write(name);
        }

        #region Private Fields

        /// <summary>
        /// The state bag ignores case, so "Value" and "value" refer to the same key.
        /// </summary>
        private AttributeCollection m_attributes = new AttributeCollection(new StateBag(true));
        private string m_name = "";
        #endregion


        /// <summary>
        /// The event is internal, so only the owning ActiveSelect can listen for selection changes.
        /// </summary>
        internal event SelectionChangeHandler SelectionChanged;
    }
}
