using System;



using System.Xml;

using System.Web;



using Meldanix.Types;

using Meldanix.Public;

using Meldanix.Applications.Web;



namespace Meldanix.Controls.Web.ActiveSelect.KeywordTypeSelector

{
    /// <summary>

    /// A Selector that displays all of the available KeywordTypes to the user

    /// </summary>

    public class KeywordTypeSelector : OnBaseActiveSelect

    {

        #region Constants

        /// <summary>
        /// Collection type name for this selector; it is not read anywhere in the code shown here.
        /// </summary>
        private const string c_collectionType = "KeywordType";



        /// <summary>
        /// Type-wide prefix for the client-side XML key, built once in the static constructor.
        /// </summary>
        private static string s_xmlID = null;



        static KeywordTypeSelector()
        {

            Type type = typeof(KeywordTypeSelector);

            // Combines the type name with the hash of the Type object, so the prefix stays the
            // same within one process.
            s_xmlID = string.Format("{0}_{1}_Xml", type.Name, type.GetHashCode());

        }



        #endregion Constants



        #region Fields



        /// <summary>

        /// The searchable object type for which to find KeywordTypes.  The context is the identifier of the object.

        /// Document types, document type groups, document import sources, 

        /// document import sources groups, export types, export types

        /// groups, work queues, work queue groups, and user groups are the

        /// only types of objects that support KeyrodTypes associations).

        /// </summary>

        private int m_context = 0;



        /// <summary>

        /// The searchable object type for which to find KeywordTypes.  The context is the identifier of the object.

        /// Document types, document type groups, document import sources, 

        /// document import sources groups, export types, export types

        /// groups, work queues, work queue groups, and user groups are the

        /// only types of objects that support KeyrodTypes associations).

        /// </summary>

        private string m_contextType = "";



        /// <summary>

        /// Elements - the Xml Document that contains the KeywordTypes.  

        /// Supplying the Elements ourselves prevents us from having

        /// to call the Retreive service.

        /// </summary>

        private XmlDocument m_elements = null;



        /// <summary>

        /// A unique identifier for Xml tags

        /// </summary>

        private string m_xmlID = null;



        #endregion Fields



        /// <summary>

        /// Constructor

        /// </summary>

        public KeywordTypeSelector()

        {

            // Six visible rows by default; the constructors set RowCount before any items exist.
            RowCount = 6;

            // Marks items for rebuilding so that AddItems runs on first use.
            ItemsDirty = true;

            // Don't default allow for select all on double click

            this.DoubleClickSelectAll = false;

        }



        #region Properties



        /// <summary>

        /// The searchable object type for which to find KeywordTypes.  The context is the identifier of the object.

        /// Document types, document type groups, document import sources, 

        /// document import sources groups, export types, export types

        /// groups, work queues, work queue groups, and user groups are the

        /// only types of objects that support KeyrodTypes associations).

        /// </summary>

        public virtual int Context

        {

            get { return m_context; }

            set

            {

                // Any change of context clears the cached XML and the key, so the next read
                // fetches the keyword types again.
                m_context = value;

                ResetState();

            }

        }



        /// <summary>

        /// The searchable object type for which to find KeywordTypes.  The context is the identifier of the object.

        /// Document types, document type groups, document import sources, 

        /// document import sources groups, export types, export types

        /// groups, work queues, work queue groups, and user groups are the

        /// only types of objects that support KeyrodTypes associations).

        /// </summary>

        public virtual string ContextType

        {

            get { return m_contextType; }

            set

            {

                // Clears the cached state the same way as Context.
                m_contextType = value;

                ResetState();

            }

        }



        /// <summary>

        /// Returns the KeywordTypes based on the Context or ContextType

        /// </summary>

        public XmlDocument Elements

        {

            get 

            {

                // With no session ID no request is made, and Elements stays null, so the control
                // neither adds items nor renders XML.
                string sessionID = base.Context.Session["sessionID"] as string;

                if (m_elements == null && !string.IsNullOrEmpty(sessionID))

                {

                    // build the request

                    IRequest request = MeldanixControl.Soa.CreateRequest("OnBase\\WEB", "DocPop\\GetKeywordTypes", sessionID);

                    // execute the request

                    IResponse response = MeldanixControl.Soa.ExecuteRequest(request);



                    // get the result collection

                    Object results = response.Parameters.Values["KeywordTypesXml"];

                    // If the service returns a non-string value, this is null and it goes straight
                    // to SecureLoadXml.
                    string keywordTypesXml = results as string;



                    // The document is cached only after it is created, so the service is called at
                    // most once until ResetState clears it.
                    m_elements = new XmlDocument();



                    // Secure the XmlDocument against potential security vulnerabilities aside from XXE

                    SecureXmlDocument.SecureLoadXml(m_elements, keywordTypesXml);

                }

                // Returns null when there is no session and nothing is cached yet.
                return m_elements;

            }

        }



        #endregion Properties



        #region Overrides



        /// <summary>
        /// Builds one item per Element node, using the Name property as the text and the ID
        /// property as the value.
        /// </summary>
        protected override void AddItems()

        {

            if (Elements != null)

            {

                // Find all of the Elements



                XmlNodeList root = Elements.SelectNodes("/ElementCollection/Element");



                // A node without a Name or ID property makes SelectSingleNode return null, and
                // InnerText then throws.
                for (int i = 0; i < root.Count; i++)

                {

                    XmlNode element = root[i];

                    string name = element.SelectSingleNode("PROPERTY[@NAME='Name']").InnerText;

                    string id = element.SelectSingleNode("PROPERTY[@NAME='ID']").InnerText;        



                    Add(new ActiveSelectItem(name, id));

                }

            }



            // The base class is called after the items are added, so it sees the full list.
            base.AddItems();

        }



        protected override void OnInit(EventArgs e)

        {

            base.OnInit(e);

            // The load handler is wired after base initialization and runs during the page Load
            // phase.
            this.Load += new EventHandler(KeywordTypeSelector_Load);

        }



        void KeywordTypeSelector_Load(object sender, EventArgs e)
        {

            // Render as long as there is an xml document

            if (Elements != null)

            {

                // The XML must be registered before the client factory, because the client script
                // looks it up by xmlID.
                RegisterXml();

                // The browser-side factory reads this attribute to find its entry in __KeywordXml.
                Attributes["xmlID"] = XmlID;



                RegisterClientFactory("/Scripts/KeywordTypeSelector.js", "__keywordTypeSelector.create");

            }

        }



        #endregion Overrides



        #region Private Helpers

        /// <summary>
        /// Emits the keyword-types XML once per XmlID into window.__KeywordXml, parsed into a
        /// document when $OB.getXmlDocument exists.
        /// </summary>
        private void RegisterXml()
        {

            // Selectors with the same Context and ContextType share one key, so the block is
            // written only once per page.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(XmlID))

            {

                // Both the key and the XML are JavaScript-string-encoded, because they are placed
                // inside double-quoted script literals.
                Page.ClientScript.RegisterClientScriptBlock(typeof(KeywordTypeSelector), XmlID, string.Format(@"
                <script type=""text/javascript"">
                    (function()
                        {{
                            if (typeof window[""__KeywordXml""] == 'undefined') 
                            {{
                                window[""__KeywordXml""] = new Array();
                            }}

                            var kwXml = ""{1}"";
                            __KeywordXml[""{0}""] = typeof($OB)!=""undefined"" && typeof($OB.getXmlDocument)==""function""? $OB.getXmlDocument(kwXml) : kwXml; 
                        }})()
                </script>", HttpUtility.JavaScriptStringEncode(XmlID), HttpUtility.JavaScriptStringEncode(Elements.OuterXml)));

            }



        }



        /// <summary>

        /// Resets state, used by setters for settings that will require all fields to be updated.

        /// </summary>

        private void ResetState()
        {

            // Clearing the XML and the key together keeps the key in step with the context that
            // the XML came from.
            m_elements = null;

            m_xmlID = null;



            ItemsDirty = true;

        }



        /// <summary>
        /// Lazy per-context key, for example
        /// "KeywordTypeSelector_&lt;typeHash&gt;_&lt;contextHash&gt;_&lt;contextTypeHash&gt;".
        /// </summary>
        private string XmlID

        {

            get

            {

                if (m_xmlID == null)

                {

                    // Uses hash codes, so two different contexts that collide would share one
                    // script entry.
                    m_xmlID = string.Format("{0}_{1}_{2}", s_xmlID, this.Context.GetHashCode(), this.ContextType.GetHashCode());

                }

                return m_xmlID;

            }

        }



        #endregion Private Helpers

    }

}
