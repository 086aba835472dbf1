/*
 * Provides a base server control that renders a div carrying its attribute collection, followed by
 * an inline script that calls each registered client factory with the div's client id. Script file
 * paths are collected while the page builds and are turned into script tags through the page's
 * registration manager at PreRender. A companion configuration class seeds a control's attributes
 * from a defaults collection when it is constructed. Factories and scripts must be registered
 * before PreRender and Render run, or they are left out of the output.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.UI;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// Wraps one control and copies every default attribute onto it in the constructor; subclasses
    /// override AttributeDefaults to supply those defaults.
    /// </summary>
    public class ClientScriptFactoryConfiguration
    {
        #region Constructor

        public ClientScriptFactoryConfiguration( ClientScriptFactoryControl control )
        {
            m_control = control;
            // AttributeDefaults is virtual and read in the constructor, so an override runs before
            // the derived constructor body and cannot rely on fields that body sets.
            foreach ( string key in AttributeDefaults.Keys )
            {
                SetAttribute( key, AttributeDefaults[key] );
            }
        }

        #endregion

        #region Get/Set Attribute

        protected virtual string GetAttribute( string key )
        {
            return Control.Attributes[key];
        }

        /// <summary>
        /// Reads an appSettings entry from the application configuration and returns null when the
        /// key is absent.
        /// </summary>
        protected static string GetConfig(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }

        protected virtual void SetAttribute( string key, string value )
        {
            Control.Attributes[key] = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created once on first read; the base collection is empty, so the constructor loop copies
        /// nothing unless a subclass overrides this.
        /// </summary>
        protected virtual AttributeCollection AttributeDefaults
        {
            get
            {
                if ( m_attributeDefaults == null )
                {
                    m_attributeDefaults = new AttributeCollection( new StateBag());
                }
                return m_attributeDefaults;
            }
        }
        
        protected virtual ClientScriptFactoryControl Control
        {
            get { return m_control; }
        }
        #endregion

        #region Private Fields
        private ClientScriptFactoryControl m_control = null;
        private AttributeCollection m_attributeDefaults = null;
        #endregion
    }
    
	public class ClientScriptFactoryControl : MeldanixControl
	{
        #region Properties
		/// <summary>
		/// Backed by its own StateBag, kept apart from the control's ViewState.
		/// </summary>
		public AttributeCollection Attributes
        {
            get { return m_attributes; }
        }

        /// <summary>
        /// The first read stores base.ClientID in the "id" attribute, and later reads return that
        /// stored value. Setting Attributes["id"] beforehand replaces the client id used in the
        /// markup and in every factory call.
        /// </summary>
        public override string ClientID
        {
            get {
                if ( Attributes["id"] == null )
                {
                    Attributes["id"] = base.ClientID;
                }
                return Attributes["id"];
                }
        }


        #endregion

        #region Helpers

        /// <summary>
        /// Prefixes the VirtualRoot attribute. With VirtualRoot "/app/" and path "scripts/a.js" the
        /// result is "/app/scripts/a.js", and with no VirtualRoot set it is the path alone. The
        /// base version ignores isExternalScript; overrides can use it.
        /// </summary>
        protected virtual string GetServerPath(string path, bool isExternalScript = false)
        {
            return string.Format( "{0}{1}", VirtualRoot, path );
        }

        /// <summary>
        /// With ClientID "grid1" and postfix "body" this returns "grid1_body".
        /// </summary>
        protected string GetSubClientID( string postfix )
        {
            return string.Format( "{0}_{1}", ClientID, postfix );
        }

        #endregion

        #region Event Handlers
		
        protected override void OnInit( EventArgs e )
        {
            // The handler is attached during init so that it runs at PreRender. Scripts registered
            // after that point are not emitted.
            PreRender += new EventHandler( ClientScriptFactoryControl_PreRender );
            base.OnInit( e );
		}
		
		protected override void Render( HtmlTextWriter writer )
		{
			// The outer div is written before the inline script, so the factory calls run after
			// the element with this id exists in the page.
			RenderAnchorElement( writer );
			RenderOuterElement( writer );
			RenderFactoryInitialization( writer );
			base.Render( writer );
		}

		protected virtual void RenderAnchorElement( System.Web.UI.HtmlTextWriter writer )
		{
		}
		
        protected virtual void RenderFactoryInitialization( HtmlTextWriter writer )
		{
			// When no factory has been registered, no script block is written at all.
			if ( m_factories.Count > 0 )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Type, "text/javascript" );
				writer.RenderBeginTag( HtmlTextWriterTag.Script );
				foreach ( string factoryName in m_factories.Keys )
				{
                    FactoryParameterRenderer factoryRenderer = m_factories[factoryName] as FactoryParameterRenderer;
					// Each call is written as name("clientId" and closed with ");". A renderer's
					// output goes between the two, so a renderer must write its own leading comma.
					// For example, name "Grid.create" with id "g1" and no renderer gives
					// Grid.create("g1");
					writer.Write( string.Format( "{0}(\"{1}\"", factoryName, ClientID ) );
                    if (factoryRenderer != null)
                    {
                        factoryRenderer( writer );
                    }
					writer.Write( ");" + Environment.NewLine );
				}
				writer.RenderEndTag();
			}
		}
		
		protected virtual void RenderInnerContent( HtmlTextWriter writer )
		{
		}

		protected virtual void RenderOuterElement( HtmlTextWriter writer )
		{
			// Forces the id attribute to match ClientID, which also caches it on first use.
			Attributes["id"] = ClientID;
			foreach ( string attributeKey in Attributes.Keys )
			{
			    // Null or empty attributes are skipped, so they are not written out as empty
			    // attribute values.
			    if ( !String.IsNullOrEmpty( Attributes[attributeKey] ) )
				{
                    writer.AddAttribute( attributeKey, Attributes[attributeKey] );				
                }
			}
			writer.RenderBeginTag( HtmlTextWriterTag.Div );
			RenderInnerContent( writer );
			writer.RenderEndTag();
        }
        #endregion

        #region Registration

        protected virtual void RegisterClientFactory( string partialScriptPath, string factoryName )
        {
            RegisterClientFactory( partialScriptPath, factoryName, null );
        }

        /// <summary>
        /// The script is always registered, but a factory name is stored only once. A later call
        /// with the same name and a different renderer is ignored. OrderedDictionary keeps the
        /// registration order, and the init calls are emitted in that order.
        /// </summary>
        protected virtual void RegisterClientFactory( string partialScriptPath, string factoryName, FactoryParameterRenderer renderer )
        {
            RegisterClientScript( partialScriptPath );
            if ( !m_factories.Contains( factoryName ) )
            {
                m_factories.Add( factoryName, renderer );
            }
        }

        /// <summary>
        /// Paths are compared after the virtual root is applied, so each resolved script is listed
        /// once.
        /// </summary>
        protected void RegisterClientScript( string partialScriptPath, bool isExternalScript = false )
        {
            string scriptPath = GetServerPath( partialScriptPath, isExternalScript );
            if ( m_scripts.Contains( scriptPath ) == false )
            {
                m_scripts.Add( scriptPath );
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created once on demand. It stays null when the page does not implement IVisitablePage,
        /// so callers must handle null.
        /// </summary>
        protected ClientStringsManager ClientStrings
        {
            get {
                if ( m_clientStrings == null && Page is Meldanix.Applications.Web.UI.IVisitablePage )
                {
                    m_clientStrings = ClientStringsManager.Get( Page as Meldanix.Applications.Web.UI.IVisitablePage );
                }
                return m_clientStrings;
            }
        }

        protected string ProviderPage
        {
            get { return Attributes["providerPage"]; }
            set { Attributes["providerPage"] = value; }
        }

        /// <summary>
        /// Created once on demand and null when the page does not implement IVisitablePage. The
        /// PreRender handler uses it to emit script tags.
        /// </summary>
        protected RegistrationManager Registration
        {
            get {
                if ( m_registration == null && Page is Meldanix.Applications.Web.UI.IVisitablePage )
                {
                    m_registration = RegistrationManager.Get( Page as Meldanix.Applications.Web.UI.IVisitablePage );
                }
                return m_registration; }
        }

        protected string VirtualRoot
        {
            get { return Attributes["VirtualRoot"]; }
            set { Attributes["VirtualRoot"] = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each script tag is registered under its resolved path as the key.
        /// </summary>
        private void ClientScriptFactoryControl_PreRender( object sender, EventArgs e )
        {
            foreach ( string script in m_scripts )
            {
                Registration.RegisterClientValue( script, CreateScriptTag( script ) );
            }
        }

        /// <summary>
        /// For "/app/a.js" this yields a script element with src="/app/a.js" followed by a newline.
        /// </summary>
        private string CreateScriptTag( string script )
        {
            return String.Format( "<script type=\"text/javascript\" src=\"{0}\"></script>{1}",
                script, Environment.NewLine );
        }

        #endregion

        #region Fields

        private AttributeCollection m_attributes = new AttributeCollection( new StateBag() );
        private OrderedDictionary m_factories = new OrderedDictionary();
        private StringCollection m_scripts = new StringCollection();
        private RegistrationManager m_registration = null;
        private ClientStringsManager m_clientStrings = null;

        #endregion
    }
}
