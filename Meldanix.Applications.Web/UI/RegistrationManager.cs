using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;

namespace Meldanix.Applications.Web.UI
{
    /// <summary>
    /// Buffers client and startup blocks by key and emits each kind as a single block after
    /// pre-render.
    /// </summary>
    public class RegistrationManager : PageVisitor
    {
        private delegate void Registrar(String key, String value);

        #region Constructors

        /// <summary>
        /// The handler is attached once per page, because Get reuses the existing instance.
        /// </summary>
        protected RegistrationManager(IVisitablePage p)
            : base(p)
        {
            // Registers the collected values once the page has finished pre-rendering
            this.Page.AfterPreRender += new EventHandler(Page_AfterPreRender);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers a client script under the key if it has not been registered yet.
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="script">The value to create the client script from.</param>
        public void EnsureClientScript(String key, String script)
        {
            // Ensure methods keep the first value registered under a key. Register methods
            // overwrite it.
            EnsureClientValue(key, this.FormatScript(script));
        }

        /// <summary>
        /// Convenient 'ensure-type method that won't register things twice
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="value">The value to create the client value from.</param>
        public void EnsureClientValue(String key, String value)
        {
            if (!this.IsClientValueRegistered(key))
            {
                this.RegisterClientValue(key, value);
            }
        }

        /// <summary>
        /// Registers a startup script under the key if it has not been registered yet.
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="script">The value to create the startup script from.</param>
        public void EnsureStartupScript(String key, String script)
        {
            this.EnsureStartupValue(key, this.FormatScript(script));
        }

        /// <summary>
        /// Convenient 'ensure-type' method that won't register things twice
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="value">The value to create the client value from.</param>
        public void EnsureStartupValue(String key, String value)
        {
            if (!this.IsStartupValueRegistered(key))
            {
                this.RegisterStartupValue(key, value);
            }
        }

        /// <summary>
        /// Returns an instance of the RegistrationManager for a browser page.
        /// </summary>
        /// <param name="p">The interface object for the browser page that invoked this method.</param>
        /// <returns>A registration manager object if this method has not been invoked before for the browser page.
        /// Otherwise, the registration manager that was previously used.</returns>
        public static RegistrationManager Get(IVisitablePage p)
        {
            // Looks up by typeof(RegistrationManager), so a derived type registers under its own
            // type and is never found here.
            RegistrationManager m = GetInstance(p, typeof(RegistrationManager)) as RegistrationManager;
            // Null just means that it hasn't been used in this case yet

            if (m == null)
            {
                m = new RegistrationManager(p);
            }

            return m;
        }

        /// <summary>
        /// True if the key has already been rendered
        /// </summary>
        /// <param name="key">Value to check rendered cache for.</param>
        /// <returns>True if a client script with the same key have rendered.</returns>
        public bool IsClientValueRegistered(String key)
        {
            return ClientScripts.Contains(key);
        }

        /// <summary>
        /// True if the key has already been rendered
        /// </summary>
        /// <param name="key">Value to check for in rendered cache.</param>
        /// <returns>True if a startup script with the same key have rendered.</returns>
        public bool IsStartupValueRegistered(String key)
        {
            return StartupScripts.Contains(key);
        }

        /// <summary>
        /// Registers a client script under the key.
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="script">The value used to create the client script.</param>
        public void RegisterClientScript(String key, String script)
        {
            this.RegisterClientValue(key, this.FormatScript(script));
        }

        /// <summary>
        /// Helper to register an xml document on the client side
        /// Not an overload because the method signature has to be exact
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="xml">The value used to create the client xml.</param>
        public void RegisterClientXml(String key, XmlDocument xml)
        {
            this.RegisterClientValue(key, this.FormatXml(key, xml));
        }

        /// <summary>
        /// Registers a value under a key to be emitted in the script head as the name of a variable/parameter to client
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="value">The value which will be used to create the client value.</param>
        public void RegisterClientValue(String key, String value)
        {
            // ListDictionary keeps insertion order. An overwritten key keeps its original
            // position.
            this.ClientScripts[key] = value;
        }

        /// <summary>
        /// Registers a startup script under the key.
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="script">The value which is used to create the startup script.</param>
        public void RegisterStartupScript(String key, String script)
        {
            this.RegisterStartupValue(key, this.FormatScript(script));
        }

        /// <summary>
        /// Helper to register an xml document during startup.
        /// Not an overload because the method signature has to be exact.
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="xml">The value which will be used to create the xml.</param>
        public void RegisterStartupXml(String key, XmlDocument xml)
        {
            this.RegisterStartupValue(key, this.FormatXml(key, xml));
        }

        /// <summary>
        /// Registers a value under a key to be emitted in the script head as the name of a variable/parameter to setup
        /// </summary>
        /// <param name="key">The key which will be used to identify the script block.</param>
        /// <param name="value">The value which will be used to create the startup script.</param>
        public void RegisterStartupValue(String key, String value)
        {
            this.StartupScripts[key] = value;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Turns the script content into a real script block for rendering on the client.
        /// </summary>
        /// <param name="content">The string value about to be converted into a client side script block.</param>
        /// <returns>The string value after it is wrapped in client side script block tags.</returns>
        private String FormatScript(String content)
        {
            // Content is inserted as-is, with no escaping.
            return String.Format("<script type=\"text/javascript\">\r\n{0}\r\n</script>\r\n", content);
        }

        /// <summary>
        /// Turns XML into a real, tagged representation for rendering on the client.
        /// </summary>
        /// <param name="id">The ID used to identify the xml block.</param>
        /// <param name="document">The xml document that will be formatted into a string.</param>
        /// <returns></returns>
        private String FormatXml(String id, XmlDocument document)
        {
            using (StringWriter sw = new StringWriter())
            {
                // WriteRaw bypasses formatting, so Indented has no effect. The id is
                // attribute-encoded, the XML body is raw.
                XmlTextWriter writer = new XmlTextWriter(sw);
                writer.Formatting = Formatting.Indented;
                writer.WriteRaw(document.OuterXml);
                return String.Format("<xml id=\"{0}\">\r\n{1}\r\n</xml>\r\n", System.Web.HttpUtility.HtmlAttributeEncode(id), sw.ToString());
            }
        }

        /// <summary>
        /// Register all of the content that has been created by this point into the page as the page is about to stop processing script blocks and
        /// be processed into markup.  This guarantees that anything that could be generated from nested controls has been done and that anything
        /// generated itself will all be rendered in one chunk.
        /// </summary>
        /// <param name="sender">The browser page object that invoked this method.</param>
        /// <param name="e">Any arguments associated with the after pre-render event.</param>
        private void Page_AfterPreRender(Object sender, EventArgs e)
        {
            // Client blocks are registered before startup blocks. A kind that was never used
            // passes null and is skipped.
            this.RegisterValues(this.m_clientScripts, "client", this.Page.RegisterClientScriptBlock);
            this.RegisterValues(this.m_startupScripts, "startup", this.Page.RegisterStartupScript);
        }

        /// <summary>
        /// Registers values to be added during the after pre-render event.
        /// </summary>
        /// <param name="values">The listdictionary containing all of the values which should be registered.</param>
        /// <param name="subkey">The key used to identify the client and startup script blocks.</param>
        /// <param name="register">Defines the method which should be used to handle the registration in this method.</param>
        private void RegisterValues(ListDictionary values, String subkey, Registrar register)
        {
            // The key is the type name plus "client" or "startup", so each page gets one block per
            // kind.
            String type = typeof(RegistrationManager).AssemblyQualifiedName.ToString();

            if (values != null)
            {
                // The capacity is just an initial guess.
                StringBuilder buf = new StringBuilder(values.Values.Count * 8);
                foreach (String value in values.Values)
                {
                    buf.Append(value);
                }

                register(type + subkey, buf.ToString());
            }
        }

        /// <summary>
        /// Lazily creates a listdictionary instance to track the data to emit as client script.
        /// </summary>
        /// <returns>A new listdictionary instance which can contain values to rendered as client script.</returns>
        private ListDictionary ClientScripts
        {
            get
            {
                if (this.m_clientScripts == null)
                {
                    this.m_clientScripts = new ListDictionary();
                }

                return this.m_clientScripts;
            }
        }

        /// <summary>
        /// Lazily creates a listdictionary instance to track the data to emit at the end of the page.
        /// </summary>
        /// <returns>A new listdictionary instance which can contain values to rendered as startup script.</returns>
        private ListDictionary StartupScripts
        {
            get
            {
                if (this.m_startupScripts == null)
                {
                    this.m_startupScripts = new ListDictionary();
                }

                return this.m_startupScripts;
            }
        }

        /// <summary>
        /// Handler in case server controls are being used (and destroyed between renders).
        /// </summary>
        /// <param name="sender">The browser page object that invoked this method.</param>
        /// <param name="e">Any arguments associated with the unload event.</param>
        protected override void OnUnload(Object sender, EventArgs e)
        {
            // Detached before the base removes the page from the tables, so a reused page won't
            // call back into this stale instance.
            this.Page.AfterPreRender -= this.Page_AfterPreRender;

            base.OnUnload(sender, e);
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Values that should be rendered as client-side scripts.
        /// </summary>
        private ListDictionary m_clientScripts;
        /// <summary>
        /// Values that should be rendered as startup scripts.
        /// </summary>
        private ListDictionary m_startupScripts;

        #endregion
    }
}
