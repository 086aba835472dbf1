/*
 * Renders two list boxes, one for available items and one for assigned items, with arrow buttons
 * between them, and reads the lists back from hidden form fields on postback. Callers fill the
 * lists with AddAvailItem/AddAssignedItem or from XML with
 * PopulateAvailItems/PopulateAssignedItems. At render, Sort reorders each list by name and writes
 * it into a hidden input as alternating name and id lines, along with the indexes of selected
 * items and an isDirty flag. On postback, GetAvailableItems/GetAssignedItems turn those fields
 * back into XML and record the selected indexes in bool arrays, which the next render applies to
 * the lists again. CreateChildControls builds both lists, and the Load handler gives their client
 * IDs to the client script factory.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Meldanix.Controls.Web.ActiveSelect;
using Meldanix.Types;

namespace Meldanix.Controls.Web.DualListBox 
{
    /// <summary>
    /// Summary description for DualListBox.
    /// </summary>
    public class DualListBox : ClientScriptFactoryControl 
    {
        /// <summary>
        /// The two child list controls. CreateChildControls creates them, and the constructor calls
        /// it through EnsureChildControls, so they exist before any property such as
        /// AvailSingleSelect reads them.
        /// </summary>
        private OnBaseActiveSelect m_avail;
        private OnBaseActiveSelect m_assign;

        /// <summary>
        /// Built on each render from VirtualRoot and the "webtheme" app setting.
        /// </summary>
        String strStyle;

        /// <summary>
        /// Holds "VERTICAL" or "HORIZONTAL"; the Alignment setter maps every other input to
        /// "VERTICAL", and RenderInnerContent draws only these two layouts.
        /// </summary>
        private String m_alignment;
        private String m_width;
        private String m_rows;
        private String m_height;
        /// <summary>
        /// Set by the Width and Height setters when the value contains '%'. These flags are read
        /// only in CreateChildControls.
        /// </summary>
        private Boolean m_isWidthPercent;
        private Boolean m_isHeightPercent;
        /// <summary>
        /// Passed to the client as an XORSelect attribute, and only when true.
        /// </summary>
        private Boolean m_XorSelect;
        private Boolean m_showAddRemoveAll;

        /// <summary>
        /// Parallel name and value arrays that Sort fills and sorts together, so index i in both
        /// arrays is still the same item after sorting.
        /// </summary>
        private String[] m_availItems;
        private string[] m_availKeys;
        private string[] m_assignKeys;
        private string[] m_assignItems;

        /// <summary>
        /// One flag per item position, taken from the posted "_availSelected"/"_assignSelected"
        /// indexes. RenderInnerContent applies the flags to the lists by index. The arrays start
        /// empty so that nothing is applied when no postback has been parsed.
        /// </summary>
        private  bool[] m_availSelectedItems = new bool[0];
        private  bool[] m_assignSelectedItems = new bool[0];

		private string m_addTooltip;
        private string m_addAllTooltip;
        private string m_removeTooltip;
        private string m_removeAllTooltip;
        /// <summary>
        /// Shared by all instances. The static constructor fills them once with embedded-resource
        /// URLs. The Dark variants below are used when the session's "darkmode" value is true.
        /// </summary>
        private static string _moveAllDownIconUrl = string.Empty;
        private static string _moveAllLeftIconUrl = string.Empty;
        private static string _moveAllRightIconUrl = string.Empty;
        private static string _moveAllUpIconUrl = string.Empty;
        private static string _moveDownIconUrl = string.Empty;
        private static string _moveLeftIconUrl = string.Empty;
        private static string _moveRightIconUrl = string.Empty;
        private static string _moveUpIconUrl = string.Empty;

        private static string _moveAllDownDarkIconUrl = string.Empty;
        private static string _moveAllLeftDarkIconUrl = string.Empty;
        private static string _moveAllRightDarkIconUrl = string.Empty;
        private static string _moveAllUpDarkIconUrl = string.Empty;
        private static string _moveDownDarkIconUrl = string.Empty;
        private static string _moveLeftDarkIconUrl = string.Empty;
        private static string _moveRightDarkIconUrl = string.Empty;
        private static string _moveUpDarkIconUrl = string.Empty;

        /// <summary>
        /// The brackets make this a character class, so it splits on any single '\n', '\r' or '|'
        /// character. "a\r\nb" gives "a", "", "b", which is why every caller drops empty entries.
        /// </summary>
        private System.Text.RegularExpressions.Regex lineBreakRegex = new System.Text.RegularExpressions.Regex(@"[\n\r|\n|\r]", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Constructor.
        /// </summary>
        public DualListBox() 
        {
            // VirtualRoot later becomes the prefix of strStyle in RenderInnerContent.
            VirtualRoot = System.Configuration.ConfigurationManager.AppSettings["dmsVirtualRoot"];
            m_alignment = "VERTICAL";
            m_width = "150px";
            m_rows = "10";
            m_XorSelect = false;

            // Creates the child lists at once, with the defaults above: 150px width and 10 rows.
            // Width, Rows and Height values set after construction reach the lists only through
            // RenderInnerContent or the SetASL*Width methods.
            EnsureChildControls();
        }

        /// <summary>
        /// A throwaway Page supplies ClientScript.GetWebResourceUrl, so the URLs are resolved once,
        /// without a request. Each resource name must match an embedded resource in this assembly.
        /// </summary>
        static DualListBox()
        {
            //Need to make sure mouse icons are resource-embedded and have correct name
            Page page = new Page();
            _moveAllDownIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveAllDown_24.png");
            _moveAllLeftIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveAllLeft_24.png");
            _moveAllRightIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveAllRight_24.png");
            _moveAllUpIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveAllUp_24.png");
            _moveDownIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveDown_24.png");
            _moveLeftIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveLeft_24.png");
            _moveRightIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveRight_24.png");
            _moveUpIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
                "Meldanix.Controls.Web.CommonIcons.Arrows.MoveUp_24.png");

			// The dark-mode icons use the same file names under the Darkmode folder.
			_moveAllDownDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveAllDown_24.png");
			_moveAllLeftDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveAllLeft_24.png");
			_moveAllRightDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveAllRight_24.png");
			_moveAllUpDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveAllUp_24.png");
			_moveDownDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveDown_24.png");
			_moveLeftDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveLeft_24.png");
			_moveRightDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveRight_24.png");
			_moveUpDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DualListBox),
				"Meldanix.Controls.Web.CommonIcons.Darkmode.Arrows.MoveUp_24.png");
		}
        #region Public Properties

        /// <summary>
        /// Contains and sets the property for the AddTooltip
        /// </summary>
        public string AddTooltip
        {
            get { return m_addTooltip; }
            set { m_addTooltip = value; }
        }
        
        /// <summary>
        /// Contains and Sets the property for the AddAllTooltip
        /// </summary>
        public String AddAllTooltip
        {
            get { return m_addAllTooltip; }
            set { m_addAllTooltip = value; }
        }

        /// <summary>
        /// Contains and gets the property for the RemoveTooltip
        /// </summary>
        public string RemoveTooltip
        {
            get { return m_removeTooltip; }
            set { m_removeTooltip = value; }
        }

        /// <summary>
        /// Contains and sets the property for the RemoveAllTooltip
        /// </summary>
        public String RemoveAllTooltip
        {
            get { return m_removeAllTooltip; }
            set { m_removeAllTooltip = value; }
        }
        /// <summary>
        /// Reference to the available Active Select List Box
        /// </summary>
        public OnBaseActiveSelect AvailableSelect 
        {
          get { return m_avail; }
        }

        /// <summary>
        /// Reference to the assigned Active Select List Box
        /// </summary>
        public OnBaseActiveSelect AssignedSelect
        {
          get { return m_assign; }
        }
        /// <summary>
        /// Indicates whether to support single item selection only
        /// in the Available list.
        /// </summary>
        public Boolean AvailSingleSelect 
        {
            // Single select is the inverse of the child list's AllowMultipleSelection. Setting it
            // to true turns multiple selection off.
            get { return !m_avail.AllowMultipleSelection; }
            set { m_avail.AllowMultipleSelection = !value; }
        }

        /// <summary>
        /// Indicates whether to support single item selection only
        /// in the Assigned list.
        /// </summary>
        public Boolean AssignSingleSelect 
        {
            get { return !m_assign.AllowMultipleSelection; }
            set { m_assign.AllowMultipleSelection = !value; }
        }

        /// <summary>
        /// Indicates whether the XORSelect setting is passed on to the client script.
        /// </summary>
        public Boolean XORSelect 
        {
            get { return m_XorSelect; }
            set { m_XorSelect = value; }
        }

        /// <summary>
        /// Sets the alignment of the sorter. Either horizontal or vertical
        /// </summary>
        public String Alignment 
        {
            get { return m_alignment; }
            set 
            {
                // The check ignores case. "stacked" and "Vertical" both store "VERTICAL",
                // "horizontal" stores "HORIZONTAL", and any other text such as "diagonal" falls
                // back to "VERTICAL". A null value throws on ToUpper.
                if (value.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "VERTICAL" ||
                    value.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "STACKED") 
                {
                    m_alignment = "VERTICAL";
                }
                if (value.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "HORIZONTAL") 
                {
                    m_alignment = value.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                }
                if (value.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != "VERTICAL" &&
                    value.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != "STACKED" &&
                    value.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != "HORIZONTAL") 
                {
                    m_alignment = "VERTICAL";
                }
            }
        }

        /// <summary>
        /// Sets the width of the control.
        /// </summary>
        public String Width 
        {
            get { return m_width; }
            set 
            {
                // The text is stored as given. Only the presence of '%' matters: "80%" sets the
                // percent flag and "200px" clears it. A null value throws on IndexOf.
                if (value.IndexOf("%",0) == -1)
                {
                    m_width = value.ToString();
                    m_isWidthPercent = false;
                }
                else
                {
                    m_width = value.ToString();
                    m_isWidthPercent = true;
                }
            }
        }

        /// <summary>
        /// Sets the width of the available list box.
        /// </summary>
        /// <param name="width">The width to apply.</param>
        public void SetASLAvailableWidth(String width) 
        {
            // Does nothing while the list is not yet created. In the vertical layout,
            // RenderInnerContent later overwrites this width with Width.
            if( m_avail != null )
            {
                m_avail.Width = width;
            }
        }

        /// <summary>
        /// Sets the width of the assigned list box.
        /// </summary>
        /// <param name="width">The width to apply.</param>
        public void SetASLAssignedWidth(String width) 
        {
            if( m_assign != null )
            {
                m_assign.Width = width;
            }
        }

        /// <summary>
        /// Sets the rows of the control.
        /// </summary>
        public String Rows 
        {
            get { return m_rows; }
            set
            {
                // Parsed as a 64-bit integer with the invariant culture. "1" or "0" becomes "2", a
                // null string converts to 0 and so also becomes "2", and non-numeric text such as
                // "" or "ten" throws FormatException.
                if (Convert.ToInt64( value, System.Globalization.CultureInfo.InvariantCulture) < 2)
                {
                    value = "2";
                }
                m_rows = value.ToString();
            }
        }

        /// <summary>
        /// Sets the rows of the height.
        /// </summary>
        public String Height 
        {
            get { return m_height; }
            set 
            {
                // Setting Height always resets Rows to "2", so Rows must be set after Height if
                // more rows are wanted. The value is stored as given; '%' only sets the percent
                // flag.
                m_rows = "2";
                if (value.IndexOf("%",0) == -1)
                {
                    m_height = value.ToString();
                    m_isHeightPercent = false;
                }
                else
                {
                    m_height = value.ToString();
                    m_isHeightPercent = true;
                }
            }
        }  

        /// <summary>
        /// True to show "Add All" and "Remove All" buttons, default false.
        /// </summary>
        public Boolean ShowAddRemoveAll 
        {
            get { return m_showAddRemoveAll; }
            set {m_showAddRemoveAll = value; }
        }
        #endregion
        
        #region Public Methods

        /// <summary>
        /// Indicates whether the contents of the Active Select lists have been modified by the client. 
        /// Note that reordering, selecting, and de-selecting items are not at of themselves considered
        /// modifications by the client unless Active Select "select on add/remove" properties are set 
        /// that this would matter.
        /// </summary>
        public Boolean IsDirty() 
        {
            // Reads the hidden "_isDirty" input, which RenderInnerContent renders as "false". A
            // missing field gives null, which Convert.ToBoolean turns into false; text other than
            // true/false throws FormatException.
            String sDirty = Context.Request.Form[ClientID + "_isDirty"];
            return Convert.ToBoolean(sDirty, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get a count of all items in the Assigned list.
        /// </summary>
        public int CountAssignedItems() 
        {
            // The posted field holds one name line and one id line per item, so the item count is
            // half the non-empty lines. "Ann\n7\nBob\n12\n" gives 4 parts and a count of 2. If the
            // field is missing, ToString on null throws.
            String sItems = Context.Request.Form[ClientID + "_assign"].ToString();
            string[] collection = lineBreakRegex.Split(sItems).Where(s => !String.IsNullOrEmpty(s)).ToArray();
            return collection.Length / 2;
        }

        /// <summary>
        /// Get a count of all items in the Available list.
        /// </summary>
        public int CountAvailableItems() 
        {
            String sItems = Context.Request.Form[ClientID + "_avail"].ToString();
            string[] collection = lineBreakRegex.Split(sItems).Where(s => !String.IsNullOrEmpty(s)).ToArray();
            return collection.Length / 2;
        }

        /// <summary>
        /// A helper method to return list value, id, or "selected" (true/false) for a specified index in
        /// the Available or assigned lists. The value of strInfo is case-insensitive.
        /// </summary>
        /// <param name="sXml">An XML string of a list as returned by GetAvailableItems()/GetAssignedItems().</param>
        /// <param name="nElement">The index of the element whose information you wish to return.</param>
        /// <param name="sInfo">A case-insensitive string of either 'name', 'value', or 'selected'.</param>
        /// <returns>The requested information as a string.</returns>
        public string GetItemInformation(string sXml, int nElement, string sInfo) 
        {
            // Returns "" when sInfo is none of name, value, highlighted or selected.
            string sRet = "";
            XmlDocument xmlDoc = new XmlDocument();
            // This load is outside the try, so malformed XML raises the loader's own exception,
            // not the message below. The XPath is case-sensitive and matches the
            // ElementCollection/Element tags that GetAvailableItems writes.
            SecureXmlDocument.SecureLoadXml(xmlDoc, sXml);
            XmlNodeList nodeList = xmlDoc.SelectNodes("ElementCollection/Element");
            // XmlNodeList returns null for an index out of range. The first member access inside
            // the try then fails, and the catch turns that into the generic exception.
            XmlNode xmlNode = nodeList[nElement];

            try 
            {
                if (sInfo.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "name") 
                {
                    // Takes the text of the element's first child as the name and, below, of its
                    // last child as the value. This depends on Name coming before ID, as in the
                    // XML this class produces.
                    sRet = xmlNode.FirstChild.InnerText.ToString();
                }
                
                if (sInfo.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "value") 
                {
                    sRet = xmlNode.LastChild.InnerText.ToString();
                }
                
                if (sInfo.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "highlighted" ||
                    sInfo.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "selected") 
                {
                    // Needs a SELECTED attribute on the element. Without one, GetNamedItem yields
                    // null, the access fails and the generic exception is thrown. The result is
                    // lower-cased, e.g. "TRUE" becomes "true".
                    sRet = xmlNode.Attributes.GetNamedItem("SELECTED").Value.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception) 
            {
                throw new Exception("Either a boundary occurred, or improperly formatted XML was supplied to GetItemInformation.");
            }

            return sRet;
        }
        
        /// <summary>
        /// Returns an XML string representing all items in the Available list.
        /// This does not return any other data (e.g. if an item is selected).
        /// Sample: 
        /// <ELEMENTCOLLECTION>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
        /// </ELEMENTCOLLECTION>
        /// </summary>
        /// <returns>An XML string in a list box compatible format.</returns>
        public string GetAvailableItems() 
        {
            // Rebuilds the available list from the posted hidden fields and refreshes the selected
            // flags, which the next render applies to the lists by index.
            StringBuilder sbAvailItems = new StringBuilder();
            sbAvailItems.Append("<ElementCollection>");

            String sItems = Context.Request.Form[ClientID + "_avail"].ToString();
            string[] collection = lineBreakRegex.Split(sItems).Where(s => !String.IsNullOrEmpty(s)).ToArray();
            // Pairs of lines make one item. With an odd number of lines, the loop below reads past
            // the end of the array and throws.
            Int64 totalAvailableItems = collection.Length / 2;
            // Replaces the previous flags, so earlier selections do not survive this parse.
            m_availSelectedItems = new bool[totalAvailableItems];

            String sSelected = Context.Request.Form[ClientID + "_availSelected"].ToString();
            string[] selected = lineBreakRegex.Split(sSelected).Where(s => !String.IsNullOrEmpty(s)).ToArray();

            foreach (var theSelected in selected)
            {
                // Each selected line is an item index. An index at or past the item count throws
                // IndexOutOfRangeException, and non-numeric text throws FormatException. With
                // "_availSelected" = "1\n" and two items, the flags become [false, true].
                Int64 val = Convert.ToInt64(theSelected);
                m_availSelectedItems[val] = true;
            }

            for (int index = 0; index < collection.Length; index+=2)
            {
                // UrlDecode reverses the UrlEncode that RenderInnerContent applied to the hidden
                // value.
                String name = HttpUtility.UrlDecode(collection[index]);
                String id = HttpUtility.UrlDecode(collection[index + 1]);
                
                sbAvailItems.Append("<Element NAME='ListBoxItem'>");
                // The name is HTML-encoded so that characters such as '<' or '&' keep the XML well
                // formed. The id is parsed as Int64, so a non-numeric id throws FormatException
                // instead of entering the XML.
                sbAvailItems.AppendFormat(
                    "<PROPERTY NAME='Name'>{0}</PROPERTY>",
                    HttpUtility.HtmlEncode(name));
                sbAvailItems.AppendFormat(
                    "<PROPERTY NAME='ID'>{0}</PROPERTY>",
                    Convert.ToInt64(id));
                sbAvailItems.Append("</Element>");                
            }

            sbAvailItems.Append("</ElementCollection>");
            return sbAvailItems.ToString();
        }

        /// <summary>
        /// Returns an XML string representing all items in the Assigned list.
        /// This does not return any other data (e.g. if an item is selected).
        /// Sample: 
        /// <ELEMENTCOLLECTION>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
        /// </ELEMENTCOLLECTION>
        /// </summary>
        /// <returns>A list box compatible formatted string.</returns>
        public string GetAssignedItems() 
        {
            // Mirrors GetAvailableItems for the assigned list, reading "_assign" and
            // "_assignSelected" and refreshing m_assignSelectedItems.
            StringBuilder sbAssignedItems = new StringBuilder();
            sbAssignedItems.Append("<ElementCollection>");

            String sItems = Context.Request.Form[ClientID + "_assign"].ToString();
			string[] collection = lineBreakRegex.Split(sItems).Where(s => !String.IsNullOrEmpty(s)).ToArray();
            // Each item is a name line followed by an id line; an odd line count makes the loop
            // below read past the end.
            Int64 totalAssignedItems = collection.Length / 2;
			m_assignSelectedItems = new bool[totalAssignedItems];

            String sSelected = Context.Request.Form[ClientID + "_assignSelected"].ToString();
            string[] selected = lineBreakRegex.Split(sSelected).Where(s => !String.IsNullOrEmpty(s)).ToArray();

			foreach (var theSelected in selected)
			{
				// A posted index at or past the item count throws IndexOutOfRangeException.
				Int64 val = Convert.ToInt64(theSelected);
				m_assignSelectedItems[val] = true;
			}
			
            for (int index = 0; index < collection.Length; index+=2)
            {
                // Trace: "Ann\n7\n" with no selection gives one Element with Name "Ann" and ID 7,
                // and flags [false].
                String name = HttpUtility.UrlDecode(collection[index]);
                String id = HttpUtility.UrlDecode(collection[index + 1]);
                
                sbAssignedItems.Append("<Element NAME='ListBoxItem'>");
                sbAssignedItems.AppendFormat(
                    "<PROPERTY NAME='Name'>{0}</PROPERTY>",
                    HttpUtility.HtmlEncode(name));
                sbAssignedItems.AppendFormat(
                    "<PROPERTY NAME='ID'>{0}</PROPERTY>",
                    Convert.ToInt64(id));
                sbAssignedItems.Append("</Element>");                
            }

            sbAssignedItems.Append("</ElementCollection>");
            return sbAssignedItems.ToString();
        }

        /// <summary>
        /// Adds an item to the available list
        /// </summary>
        /// <param name="val">The list item name</param>
        /// <param name="id">The list item id</param>
        public void AddAvailItem(string val, long id) 
        {
            // EnsureChildControls makes sure m_avail exists before the add. The numeric id is
            // stored as the item's string value, which Sort parses back with Convert.ToInt64.
            EnsureChildControls();
            m_avail.Add(new ActiveSelectItem(val, id.ToString()));
        }

        /// <summary>
        /// Adds an item to the assigned list
        /// </summary>
        /// <param name="val">The list item name</param>
        /// <param name="id">The list item id</param>
        public void AddAssignedItem(string val, long id) 
        {
            EnsureChildControls();
            m_assign.Add(new ActiveSelectItem(val, id.ToString()));
        }

        /// <summary>
        /// Populates the available list box with an XML string like so-
        /// <ELEMENTCOLLECTION>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
        /// </ELEMENTCOLLECTION>
        /// </summary>
        /// <param name="sXml">The XML list of items.</param>
        public void PopulateAvailItems(string sXml) 
        {
            // Clears the list first, so the XML replaces the contents rather than adding to them.
            m_avail.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(xmlDoc, sXml);

            XmlNodeList nodeList = xmlDoc.SelectNodes("ElementCollection/Element");
            String sName = String.Empty, sValue = String.Empty;
            // cur counts the PROPERTY nodes read for the current pair; listItemPos is the index of
            // the current Element, used to set Selected on the item just added.
            int cur = 0, listItemPos = 0;

            foreach (XmlNode node in nodeList) 
            {
                // The NAME attribute is compared ignoring case. An Element without a NAME
                // attribute throws here.
                if (node.Attributes.GetNamedItem("NAME").Value.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "listboxitem") 
                {
                    XmlNodeList childNodes = node.SelectNodes("PROPERTY");
                    foreach (XmlNode childNode in childNodes) 
                    {
                        // The first property counts as the name only when its NAME is "name"; any
                        // other property is taken as the value. Trace: Name "Ann" sets cur to 1,
                        // then ID "7" sets cur to 2 and adds ("Ann", 7).
                        if (cur == 0 && 
                            childNode.Attributes.GetNamedItem("NAME").Value.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "name") 
                        {
                            sName = childNode.InnerText;
                            cur++;
                        } 
                        else 
                        {
                            sValue = childNode.InnerText;
                            cur++;
                        }

                        // cur is not reset between elements, so each element must carry exactly
                        // two properties for pairs to stay inside one element.
                        if (cur == 2) 
                        {
                            AddAvailItem(sName, Convert.ToInt64(sValue));
                            cur = 0;

                            XmlNode selection = node.Attributes.GetNamedItem("SELECTED");
                            // Uses the element's position as the list index. This lines up only
                            // when every Element before it was a ListBoxItem that added exactly
                            // one item. SELECTED="True" and "true" both select, because the
                            // compare ignores case.
                            m_avail[listItemPos].Selected = (selection != null && String.Compare(selection.Value, "true", true, System.Globalization.CultureInfo.InvariantCulture) == 0);
                        }
                    }
                }

                // Advances for every Element, including those whose NAME is not ListBoxItem.
                listItemPos++;
            }
        }

        /// <summary>
        /// Populates the assigned list box with an XML string like so-
        /// <ELEMENTCOLLECTION>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
		///			<ELEMENT NAME="ListBoxItem">
		///				<PROPERTY NAME="Name">Name value</PROPERTY>
		///				<PROPERTY NAME="ID">ID value</PROPERTY>
		///			</ELEMENT>
        /// </ELEMENTCOLLECTION>
        /// </summary>
        /// <param name="sXml">The XML list of items.</param>
        public void PopulateAssignedItems(string sXml) 
        {
            // Same parsing as PopulateAvailItems, applied to the assigned list after clearing it.
            m_assign.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(xmlDoc, sXml);

            XmlNodeList nodeList = xmlDoc.SelectNodes("ElementCollection/Element");
            String sName = String.Empty, sValue = String.Empty;
            int cur = 0, listItemPos = 0;
            
            foreach (XmlNode node in nodeList) 
            {
                if (node.Attributes.GetNamedItem("NAME").Value.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "listboxitem") 
                {
                    XmlNodeList childNodes = node.SelectNodes("PROPERTY");
                    foreach (XmlNode childNode in childNodes) 
                    {
                        // The Name property must come first in each element; otherwise its text is
                        // taken as the value and parsed as Int64.
                        if (cur == 0 && 
                            childNode.Attributes.GetNamedItem("NAME").Value.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "name") 
                        {
                            sName = childNode.InnerText;
                            cur++;
                        } 
                        else 
                        {
                            sValue = childNode.InnerText;
                            cur++;
                        }

                        if (cur == 2) 
                        {
                            AddAssignedItem(sName, Convert.ToInt64(sValue));
                            cur = 0;
                            
                            XmlNode selection = node.Attributes.GetNamedItem("SELECTED");                            
                            // Indexes the list by element position, so each earlier Element must
                            // have added exactly one item.
                            m_assign[listItemPos].Selected = (selection != null && String.Compare(selection.Value, "true", true, System.Globalization.CultureInfo.InvariantCulture) == 0);
                        }
                    }
                }
                listItemPos++;
            }
        }

        /// <summary>
        /// Removes all the items from the available and assigned list boxes.
        /// </summary>
        public void Clear() 
        {
            // The flag arrays are reset too; otherwise RenderInnerContent would apply old
            // selections by index to whatever items are added next.
            m_avail.Clear();
            m_assign.Clear();
            m_assignSelectedItems = new bool[0];
            m_availSelectedItems = new bool[0];
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the path of the resource
        /// </summary>
        /// <param name="path">the resource to path</param>
        /// <param name="isExternalScript">Flag to indicate if the resource is an external script</param>
        /// <returns>Path to the resource</returns>
        protected override string GetServerPath(string path, bool isExternalScript = false)
        {
            // Script paths ending in ".js" go through WebPath.GetScript with the external-script
            // flag; every other path goes through WebPath.Get.
            string serverPath = null;

            // determine if the path is a web resource and if it's a script resource
            if (path.EndsWith(".js"))
            {
                // return the server path for the script with minification enabled by default
                serverPath = Meldanix.Applications.Web.WebPath.GetScript(path, isExternalScript);
            }
            else
            {
                serverPath = Meldanix.Applications.Web.WebPath.Get(path);
            }

            return serverPath;
        }

        /// <summary>
        /// Creates the Active Select list boxes and nested Table.
        /// </summary>
        protected override void CreateChildControls() 
        {
            // Runs from the constructor through EnsureChildControls, so the settings read here are
            // normally the constructor defaults.
            m_avail = new OnBaseActiveSelect();
            m_assign = new OnBaseActiveSelect();

            //Set some defaults
            m_avail.RowCount = Convert.ToInt64(m_rows);
            m_assign.RowCount = Convert.ToInt64(m_rows);

            // With a percent width, each list fills 100% of its cell, and the table itself takes
            // the percent width in RenderInnerContent.
            if (!m_isWidthPercent)
            {
                m_avail.Width = m_width;
                m_assign.Width = m_width;
            }
            else
            {
                m_avail.Width = "100%";
                m_assign.Width = "100%";
            }

            // Without a percent height, m_height becomes "0px". So after construction Height is
            // not null, and RenderInnerContent can call Trim on it and write it into the table
            // style.
            if (m_isHeightPercent && m_height != null)
            {
                m_avail.PercentageHeight = 100;
                m_assign.PercentageHeight = 100;
            }
            else
            {
                m_height = "0px";
            }
            
            // Adds both lists to the control tree so they get client IDs, which DualListBox_Load
            // passes to the client script.
            Controls.Add(m_assign);
            Controls.Add(m_avail);

            base.CreateChildControls();
        }

        /// <summary>
        /// Draws one arrow button as an img element whose id is GetSubClientID(id), with id "add",
        /// "addAll", "remove" or "removeAll". The alt text is empty; the tooltip goes into the
        /// title attribute.
        /// </summary>
        private void RenderButton(HtmlTextWriter writer, String id, String url, String tooltip) 
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Src, url);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, GetSubClientID(id));
            writer.AddAttribute(HtmlTextWriterAttribute.Title, tooltip);
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            writer.AddStyleAttribute("cursor", "pointer");
            // RTL icons that are Arrows should flip horizontally to point the correct direction
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtl-flip-horizontal");
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
        }

        private void RenderVerticalSpace(HtmlTextWriter writer) 
        {
            // Gap between stacked buttons in the horizontal layout.
            writer.Write("<div style=\"font: 12px\">&nbsp;</div>");
        }

        private void RenderHorizontalSpace(HtmlTextWriter writer) 
        {   
            // Gap between buttons placed side by side in the vertical layout.
            writer.Write("&nbsp;&nbsp;&nbsp;");
        }
        #endregion

        #region Protected Overrides
        /// <summary>
        /// Override to render the table contents - the list boxes and buttons.
        /// </summary>
        /// <param name="writer">The output stream that controls the rendering.</param>
        protected override void RenderInnerContent(HtmlTextWriter writer) 
        {
			// For darkmode
			Boolean isDarkMode = Convert.ToBoolean(Context.Session["darkmode"]);

		    // Sorting comes first: it rebuilds both lists in name order and produces the hidden
		    // field text. The selection flags below are then applied by position to the sorted
		    // lists.
		    string sAvail = Sort("avail");
            string sAssign = Sort("assign");
            StringBuilder sbAvailSelected = new StringBuilder();
            StringBuilder sbAssignSelected = new StringBuilder();

            // Each flag is copied onto the item at the same index, and the indexes of true flags
            // are written one per line for the hidden field. Flags [false, true] give "1" plus a
            // line break. The list must hold at least as many items as there are flags.
            for (int childCount = 0; childCount < m_availSelectedItems.Length; childCount++) 
            {
                m_avail[childCount].Selected = m_availSelectedItems[childCount];
                if (m_availSelectedItems[childCount])
                {
                    sbAvailSelected.AppendLine(childCount.ToString());
                }
            }
            for (int childCount = 0; childCount < m_assignSelectedItems.Length; childCount++) 
            {
                m_assign[childCount].Selected = m_assignSelectedItems[childCount];
                if (m_assignSelectedItems[childCount])
                {
                    sbAssignSelected.AppendLine(childCount.ToString());
                }
            }

            strStyle = String.Format("{0}/Styles/{1}", VirtualRoot,
                    System.Configuration.ConfigurationManager.AppSettings["webtheme"]);

            // Vertical layout: a three-row table with the available list on top, a row of down
            // (add) and up (remove) buttons, and the assigned list below.
            if (m_alignment == "VERTICAL") 
            {
                // Copies the current Width onto both lists, so a Width set after construction
                // takes effect here.
                m_avail.Width = Width;
                m_assign.Width = Width;

                // Applies Rows when it parses to 2 or more.
                if (Rows.Length > 0 && Convert.ToInt64(Rows, System.Globalization.CultureInfo.InvariantCulture) >= 2) 
                {
                    m_avail.RowCount = Convert.ToInt64(Rows, System.Globalization.CultureInfo.InvariantCulture);
                    m_assign.RowCount = Convert.ToInt64(Rows, System.Globalization.CultureInfo.InvariantCulture);
                } 

                // Falls back to 5 rows when Height and Rows are both blank.
                if (Height.Trim().Length == 0 && Rows.Trim().Length == 0) 
                {
                    m_avail.RowCount = 5;
                    m_assign.RowCount = 5;
                }

                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height);
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);

                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_avail.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();

                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "1px");
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "1px");
                writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
                writer.AddStyleAttribute("padding", ".25em");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);

                // In this layout, add points down toward the assigned list and remove points up.
                // The icon set follows the dark-mode flag.
                RenderButton(writer, "add", isDarkMode ? _moveDownDarkIconUrl : _moveDownIconUrl, AddTooltip);

                if (ShowAddRemoveAll) 
                {
                    RenderHorizontalSpace(writer);
                    RenderButton(writer, "addAll", isDarkMode ? _moveAllDownDarkIconUrl : _moveAllDownIconUrl,
                        AddAllTooltip);
                }

                RenderHorizontalSpace(writer);
                RenderButton(writer, "remove", isDarkMode ? _moveUpDarkIconUrl : _moveUpIconUrl, RemoveTooltip);

                if (ShowAddRemoveAll) 
                {
                    RenderHorizontalSpace(writer);
                    RenderButton(writer, "removeAll", isDarkMode ? _moveAllUpDarkIconUrl : _moveAllUpIconUrl,
                        RemoveAllTooltip);
                }

                writer.RenderEndTag();
                writer.RenderEndTag();

                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Align, "left");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_assign.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();

                writer.RenderEndTag();
            }
            // Horizontal layout: one row with the available list, a 50px middle cell of stacked
            // buttons, and the assigned list. The list widths stay as they were set at creation or
            // by the SetASL*Width methods.
            if (m_alignment == "HORIZONTAL") 
            {
                //Table
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height);
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);

                //Avail ActiveSelect
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_avail.RenderControl(writer);
                writer.RenderEndTag();

                //Colomn between list boxes with buttons
                writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "50px");
                writer.AddAttribute("class", "dlb_ArrowsCell");
                writer.AddAttribute("style", "vertical-align:middle;");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);

                // In this layout, add points right toward the assigned list and remove points
                // left. The "rtl-flip-horizontal" class on each button is meant to mirror it in
                // right-to-left pages.
                RenderButton(writer, "add", isDarkMode ? _moveRightDarkIconUrl : _moveRightIconUrl, AddTooltip);

                if (ShowAddRemoveAll) 
                {
                    RenderVerticalSpace(writer);
                    RenderButton(writer, "addAll",
                        isDarkMode ? _moveAllRightDarkIconUrl : _moveAllRightIconUrl, AddAllTooltip);
                }

                RenderVerticalSpace(writer);
                RenderButton(writer, "remove", isDarkMode ? _moveLeftDarkIconUrl : _moveLeftIconUrl, RemoveTooltip);

                if (ShowAddRemoveAll) 
                {
                    RenderVerticalSpace(writer);
                    RenderButton(writer, "removeAll", isDarkMode ? _moveAllLeftDarkIconUrl : _moveAllLeftIconUrl,
                        RemoveAllTooltip);
                }

                writer.RenderEndTag();

                //The chosen one, our assigned list box
                writer.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_assign.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();

                writer.RenderEndTag();
            }

            // The dirty flag is written as "false" on every render, so IsDirty reports only
            // changes made to the field after this render.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_isDirty");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID + "_isDirty");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, "false");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_avail");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID + "_avail");
            // The Sort output is URL-encoded, and the encoded line feeds "%0a" are turned back
            // into real line breaks, so the field still has one entry per line. A name like "Ann
            // Lee" is posted as "Ann+Lee", and GetAvailableItems decodes it back.
            String sAvailUrl = HttpUtility.UrlEncode(sAvail);
            sAvailUrl = sAvailUrl.Replace("%0a", "\n");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, sAvailUrl);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_assign");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID + "_assign");
            String sAssignUrl = HttpUtility.UrlEncode(sAssign);
            sAssignUrl = sAssignUrl.Replace("%0a","\n");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, sAssignUrl);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            // Selected indexes are written one per line, in the form GetAssignedItems and
            // GetAvailableItems parse on postback.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_assignSelected");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID + "_assignSelected");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, sbAssignSelected.ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_availSelected");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID + "_availSelected");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, sbAvailSelected.ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Writes the control's markup, then the client factory initialization registered in
            // DualListBox_Load.
            RenderOuterElement(writer);
            RenderFactoryInitialization(writer);
        }

        /// <summary>
        /// Sorts specified ASL and returns a string with its contents
        /// </summary>
        /// <param name="asl">Identifies which ASL (avail/assign) to sort</param>
        /// <returns>Line-separated names and ids of the sorted ASL</returns>
        protected string Sort(string asl) 
        {
            // Returns "" when asl is neither "avail" nor "assign", in any case. Each item adds a
            // name line and an id line, e.g. items (Bob, 12) and (Ann, 7) give Ann, 7, Bob, 12 on
            // separate lines.
            StringBuilder sbItems = new StringBuilder();
            if (asl.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "avail") 
            {
                //sorting the avail items
                int totalAvailItem = m_avail.Count;
                m_availItems = new String[totalAvailItem];
                m_availKeys = new String[totalAvailItem];

                for (int x = 0; x < totalAvailItem; x++) 
                {
                    ActiveSelectItem availItem = m_avail[x];
                    m_availItems[x] = availItem.Name;
                    m_availKeys[x] = availItem.Value;
                }
                // Array.Sort reorders the keys array together with the names, so each id stays
                // with its name. The default string comparer is culture-sensitive. The sort is not
                // stable, so the order of items with equal names is not fixed.
                Array.Sort(m_availItems, m_availKeys);
                // The list is rebuilt from the sorted arrays. A value that does not parse as Int64
                // throws during the rebuild.
                m_avail.Clear();
                for (int i = 0; i < totalAvailItem; i++) 
                {
                    var item = m_availItems[i];
                    var value = Convert.ToInt64(m_availKeys[i]);
                    AddAvailItem(item, value);

                    //format the string that will populate the hidden filed for avail items
                    sbItems.AppendLine(item);
                    sbItems.AppendLine(value.ToString());
                }
            }
            
            if (asl.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "assign") 
            {
                //sorting the assign items
                int totalAssignedItem = m_assign.Count;
                m_assignItems = new String[totalAssignedItem];
                m_assignKeys = new String[totalAssignedItem];

                for (int x = 0; x < totalAssignedItem; x++) 
                {
                    m_assignItems[x] = m_assign[x].Name;
                    m_assignKeys[x] = m_assign[x].Value;
                }
                // Same pairing sort as above: names order the ids, and items with equal names may
                // swap places.
                Array.Sort(m_assignItems, m_assignKeys);

                // Clears the assigned list and re-adds it in sorted order, parsing each value as
                // Int64.
                m_assign.Clear();
                for (int i = 0; i < totalAssignedItem; i++) 
                {
                    var item = m_assignItems[i];
                    var value = Convert.ToInt64(m_assignKeys[i]);
                    AddAssignedItem(item, value);

                    //format the string that will populate the hidden field for assign items
                    sbItems.AppendLine(item);
                    sbItems.AppendLine(value.ToString());
                }
            }

            return sbItems.ToString();
        }
        #endregion

        #region Event Handler Overrides
        protected override void OnInit(EventArgs e) 
        {
            // Subscribes the Load handler before base.OnInit runs, so it is in place before the
            // page's load phase.
            Load += DualListBox_Load;
            base.OnInit (e);
        }

        void DualListBox_Load(object sender, EventArgs e) 
        {
            // Gives the client script the rendered IDs of both child lists. ClientID exists here
            // because the lists were created in the constructor and added to Controls.
            Attributes["assignID"] = m_assign.ClientID;
            Attributes["availID"] = m_avail.ClientID;
			// Turns on AutoSort for both lists on every load.
			m_avail.AutoSort = true;
			m_assign.AutoSort = true;
            // The XORSelect attribute is written only when the flag is true; a false value leaves
            // it out.
            if( XORSelect )
            {
                Attributes["XORSelect"] = m_XorSelect.ToString();
            }

            // Registers the DualListBox.js script, resolved through GetServerPath, and names
            // "__DualListBox.create" as the client factory function.
            RegisterClientFactory("/Scripts/DualListBox.js", "__DualListBox.create");
        }
        #endregion
    }
}
