using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
	/// <summary>
	/// Represents an identity provider tenant configured in
	/// web.config.
	/// </summary>
	public class IdpTenant
	{
		/// <summary>
		/// The Tenant Name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// The root path for this tenant
		/// </summary>
		public string Root { get; set; }
		/// <summary>
		/// Never filled by LoadFromXML, so it stays empty until a caller adds populations; the
		/// constructor guarantees it is never null.
		/// </summary>
		public List<IdpUserPopulation> Populations { get; set; }

		/// <summary>
		/// Initializes an empty IdpTenant instance.
		/// </summary>
		public IdpTenant()
		{
			// Defaults are empty strings rather than null so ToString and list display work before
			// LoadFromXML runs.
			Name = string.Empty;
			Root = string.Empty;
			Populations = new List<IdpUserPopulation>();
		}

		/// <summary>
		/// Retrieves a string representation of the IdpTenant.
		/// This is used to display the IdpTenant in the control's Items collection.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}


		/// <summary>
		/// Loads this object based upon what is defined by the
		/// passed in XmlNode.
		/// This node should be the xml configuration for a tenant.
		/// </summary>
		/// <param name="node">An Xml node that represents a tenant configuration.</param>
		public void LoadFromXML( XmlNode node )
		{
			// Name is read first, so a tenant without a name throws before Root is touched.
			ReadTenantName( node );
			ReadTenantRoot( node );
		}

		/// <summary>
		/// Reads the tenant name from the config file.
		/// </summary>
		/// <param name="node">The configuration node.</param>
		private void ReadTenantName( XmlNode node )
		{
			XmlNode nameAttrNode = node.Attributes.GetNamedItem( "name" );
			if( nameAttrNode != null )
			{
				Name = nameAttrNode.Value;
			}
			else
			{
				// A missing name aborts the whole load; an empty name attribute is accepted as is.
				throw new Exception( "name attribute is required for tenant" );
			}
		}

		/// <summary>
		/// Reads the tenant root if one exists. 
		/// If one does not exist, the value is an empty string.
		/// </summary>
		/// <param name="node">The node to read from</param>
		private void ReadTenantRoot( XmlNode node )
		{
			XmlNode rootAttrNode = node.Attributes.GetNamedItem( "root" );
			if( rootAttrNode != null )
			{
				Root = rootAttrNode.Value;
			}
			else
			{
				// Reset explicitly so reloading a node without root clears a value from an earlier
				// load.
				Root = string.Empty;
			}
		}
	}
}
