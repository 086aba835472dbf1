using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
	/// <summary>
	/// Represents a WebAccess IdP user population configured in
	/// web.config
	/// </summary>
	public class IdpUserPopulation
	{
		#region Constructor, Public Methods, Properties

		#region Enums

		public enum ProviderMethodType
		{
			Normal,
			DirectoryService,
			CommonAccessCard,
			PersonalIdentityVerification,
			Cas,
			Saml,
			WsFederation
		}

		public enum CallbackFilterMode
		{
			Whitelist,
			Off
		}

		public enum DirectoryServiceAttributeType
		{
			SAMAccountName,
			UserPrincipalName
		}

		public enum UserGroupSyncMethodType
		{
			None,
			ConfiguredDirectoryService
		}
		#endregion

		/// <summary>
		/// The user population name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// The application server
		/// </summary>
		public string AppServer { get; set; }
		/// <summary>
		/// The datasource
		/// </summary>
		public string DataSource { get; set; }
		/// <summary>
		/// True if the domain should be stripped from the username
		/// </summary>
		public bool StripDomain { get; set; }
		/// <summary>
		/// The provider name
		/// </summary>
		public string ProviderName { get; set; }
		/// <summary>
		/// The provider type
		/// </summary>
		public ProviderMethodType Provider { get; set; }
		/// <summary>
		/// The callback filter mode
		/// </summary>
		public CallbackFilterMode CallbackMode { get; set; }
		/// <summary>
		/// The list of authenticated callback URLs
		/// </summary>
		public List<string> CallbackURLs { get; set; }
		/// <summary>
		/// The user group sync method
		/// </summary>
		public UserGroupSyncMethodType UserGroupSyncMethod { get; set; }
		/// <summary>
		/// The directory service identity type
		/// </summary>
		public DirectoryServiceAttributeType DirectoryService { get; set; }
		/// <summary>
		/// The CAS server url
		/// </summary>
		public string CASServerURL { get; set; }
		/// <summary>
		/// The username claim type
		/// </summary>
		public string UserNameClaimType { get; set; }
		/// <summary>
		/// The realname claim type
		/// </summary>
		public string RealNameClaimType { get; set; }
		/// <summary>
		/// The group claim type
		/// </summary>
		public string RoleClaimType { get; set; }
		/// <summary>
		/// The email claim type
		/// </summary>
		public string EmailClaimType { get; set; }
		/// <summary>
		/// The SAML/WsFed identity provider metadata url
		/// </summary>
		public string MetadataURL { get; set; }
		/// <summary>
		/// The SAML certificate validation mode
		/// </summary>
		public X509CertificateValidationMode ValidationMode { get; set; }
		/// <summary>
		/// The SAML certificate revocation mode
		/// </summary>
		public X509RevocationMode RevocationMode { get; set; }
		/// <summary>
		/// The SAML signing certificate definition
		/// </summary>
		public Certificate SigningCertificate { get; set; }
		/// <summary>
		/// The SAML encryption certificate definition
		/// </summary>
		public Certificate EncryptionCertificate { get; set; }
		/// <summary>
		/// True if there is a legal usage terms web page that must be accepted
		/// </summary>
		public bool SplashScreen { get; set; }
		/// <summary>
		/// The usage terms web page
		/// </summary>
		public string SplashScreenPage { get; set; }
		/// <summary>
		/// Only set when usageTerms is required and its cache attribute parses as a boolean.
		/// </summary>
		public bool SplashScreenCached { get; set; }
		/// <summary>
		/// Defaults to 5 and keeps that value unless expireTime parses as a long; no range check,
		/// so zero or negative values pass through.
		/// </summary>
		public long SplashExpireTime { get; set; }

		/// <summary>
		/// Initializes an empty IdpTenantPopulation instance.
		/// </summary>
		public IdpUserPopulation()
		{
			//Setup defaults
			Name = string.Empty;
			AppServer = string.Empty;
			DataSource = string.Empty;
			StripDomain = false;
			ProviderName = string.Empty;
			Provider = ProviderMethodType.Normal;
			// Filtering defaults to Whitelist, so a population with no callbackFilter node keeps
			// an empty whitelist.
			CallbackMode = CallbackFilterMode.Whitelist;
			CallbackURLs = new List<string>();
			UserGroupSyncMethod = UserGroupSyncMethodType.None;
			DirectoryService = DirectoryServiceAttributeType.SAMAccountName;
			CASServerURL = string.Empty;
			UserNameClaimType = string.Empty;
			RealNameClaimType = string.Empty;
			RoleClaimType = string.Empty;
			EmailClaimType = string.Empty;
			MetadataURL = string.Empty;
			// Validation and revocation defaults apply to every population and are only replaced
			// for Saml providers that give parseable values.
			ValidationMode = X509CertificateValidationMode.ChainTrust;
			RevocationMode = X509RevocationMode.Online;
			// Certificates start as empty objects so callers never see null even for non-SAML
			// providers.
			SigningCertificate = new Certificate();
			EncryptionCertificate = new Certificate();
			SplashScreen = false;
			SplashScreenPage = string.Empty;
			SplashScreenCached = false;
			SplashExpireTime = 5;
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
		/// This node should be the xml configuration for a user population.
		/// </summary>
		/// <param name="node">An Xml node that represents a user population configuration.</param>
		public void LoadFromXML( XmlNode node )
		{
			// Order matters: the three required attributes throw first, so a bad name, appServer
			// or dsn stops loading before any provider settings are applied.
			ReadUserPopName( node );
			ReadAppServer( node );
			ReadDataSource( node );
			// A population with no providers/provider node keeps the Normal provider and all empty
			// claim settings without error.
			ReadProviderNode( node );
			// URLs are appended, not replaced, so calling LoadFromXML twice on one instance
			// duplicates the callback list.
			ReadCallbackFilterNode( node );
			ReadUsageTermsNode( node );
		}

		/// <summary>
		/// Reads the user population name from the config file.
		/// </summary>
		/// <param name="node">The configuration node.</param>
		private void ReadUserPopName( XmlNode node )
		{
			XmlNode nameAttrNode = node.Attributes.GetNamedItem( "name" );
			if( nameAttrNode != null )
			{
				Name = nameAttrNode.Value;
			}
			else
			{
				throw new Exception( "name attribute is required for user population" );
			}
		}

		/// <summary>
		/// Reads the user population application server name from the config file.
		/// </summary>
		/// <param name="node">The configuration node.</param>
		private void ReadAppServer( XmlNode node )
		{
			XmlNode appServerAttrNode = node.Attributes.GetNamedItem( "appServer" );
			if( appServerAttrNode != null )
			{
				AppServer = appServerAttrNode.Value;
			}
			else
			{
				throw new Exception( "appServer attribute is required for user population" );
			}
		}

		/// <summary>
		/// Reads the user population datasource name from the config file.
		/// </summary>
		/// <param name="node">The configuration node.</param>
		private void ReadDataSource( XmlNode node )
		{
			XmlNode dataSourceAttr = node.Attributes.GetNamedItem( "dsn" );
			if( dataSourceAttr != null )
			{
				DataSource = dataSourceAttr.Value;
			}
			else
			{
				throw new Exception( "dsn attribute is required for user population" );
			}
		}

		/// <summary>
		/// Reads the user population provider node
		/// </summary>
		private void ReadProviderNode( XmlNode node )
		{
			// Only the first provider element is read; any further providers are ignored.
			XmlNode providerNode = node.SelectSingleNode( "providers/provider" );
			if( providerNode != null )
			{
				/*
				* Load the provider name
				*/
				XmlNode providerNameAttr = providerNode.Attributes.GetNamedItem( "name" );
				if( providerNameAttr != null )
				{
					ProviderName = providerNameAttr.Value;
				}
				else
				{
					throw new Exception( "name attribute is required for provider" );
				}

				/*
				* Load the provider method
				*/
				XmlNode methodNode = providerNode.Attributes.GetNamedItem( "method" );
				if( methodNode != null )
				{
					ProviderMethodType providerMethod;
					// Enum.TryParse here is case-sensitive and also accepts numeric strings, so
					// "saml" fails while "5" parses to Saml.
					if( Enum.TryParse( methodNode.Value, out providerMethod ) )
					{
						Provider = providerMethod;
					}
					else
					{
						throw new Exception( "invalid provider method" );
					}
				}
				else
				{
					throw new Exception( "method attribute is required for provider" );
				}

				/*
				* Load the provider settings
				*/
				ReadSettingsNode( providerNode );

				/*
				* Load the specific options for provider type
				*/
				if( Provider == ProviderMethodType.Cas )
				{
					ReadCASSettings( providerNode );
				}
				else if( Provider == ProviderMethodType.Saml )
				{
					ReadSAMLSettings( providerNode );
				}
				else if( Provider == ProviderMethodType.WsFederation )
				{
					ReadWSFedSettings( providerNode );
				}
			}
		}

		/// <summary>
		/// Reads the user population provider settings node
		/// </summary>
		private void ReadSettingsNode( XmlNode providerNode )
		{
			XmlNode settingsNode = providerNode.SelectSingleNode( "settings" );
			if( settingsNode != null )
			{
				/*
				* strip domain node
				*/
				XmlNode stripNode = settingsNode.SelectSingleNode( "add[@name='stripDomainFromUsername']" );
				if( stripNode != null )
				{
					XmlNode stripValueAttr = stripNode.Attributes.GetNamedItem( "value" );
					if( stripValueAttr != null )
					{
						bool strip;
						// An unparseable value is ignored silently and StripDomain keeps false,
						// unlike the provider method which throws.
						if( Boolean.TryParse( stripValueAttr.Value, out strip ) )
						{
							StripDomain = strip;
						}
					}
				}

				/*
				* usergroup sync node
				*/
				XmlNode syncNode = settingsNode.SelectSingleNode( "add[@name='usergroupSyncMethod']" );
				if( syncNode != null )
				{
					XmlNode syncValueAttr = syncNode.Attributes.GetNamedItem( "value" );
					if( syncValueAttr != null )
					{
						UserGroupSyncMethodType sv;
						// Values that do not match an enum name are skipped, leaving the
						// constructor default.
						if( Enum.TryParse( syncValueAttr.Value.ToString(), out sv ) )
						{
							UserGroupSyncMethod = sv;
						}
					}
				}

				/*
				* directory service attribute node
				*/
				XmlNode attributeNode = settingsNode.SelectSingleNode( "add[@name='directoryServiceAttribute']" );
				if( attributeNode != null )
				{
					XmlNode attributeValueAttr = attributeNode.Attributes.GetNamedItem( "value" );
					if( attributeValueAttr != null )
					{
						DirectoryServiceAttributeType dat;
						if( Enum.TryParse( attributeValueAttr.Value.ToString(), out dat ) )
						{
							DirectoryService = dat;
						}
					}
				}

				/*
				* username claim type node
				*/
				XmlNode ucpNode = settingsNode.SelectSingleNode( "add[@name='usernameClaimType']" );
				if( ucpNode != null )
				{
					XmlNode ucpAttr = ucpNode.Attributes.GetNamedItem( "value" );
					if( ucpAttr != null )
					{
						// Claim types are copied verbatim; an empty value attribute sets an empty
						// string.
						UserNameClaimType = ucpAttr.Value;
					}
				}

				/*
				* realname claim type node
				*/
				XmlNode rcpNode = settingsNode.SelectSingleNode( "add[@name='realnameClaimType']" );
				if( rcpNode != null )
				{
					XmlNode rcpAttr = rcpNode.Attributes.GetNamedItem( "value" );
					if( rcpAttr != null )
					{
						RealNameClaimType = rcpAttr.Value;
					}
				}

				/*
				* role claim type node
				*/
				XmlNode rlcpNode = settingsNode.SelectSingleNode( "add[@name='roleClaimType']" );
				if( rlcpNode != null )
				{
					XmlNode rlcpAttr = rlcpNode.Attributes.GetNamedItem( "value" );
					if( rlcpAttr != null )
					{
						RoleClaimType = rlcpAttr.Value;
					}
				}

				/*
				* email claim type node
				*/
				XmlNode ecpNode = settingsNode.SelectSingleNode( "add[@name='emailClaimType']" );
				if( ecpNode != null )
				{
					XmlNode ecpAttr = ecpNode.Attributes.GetNamedItem( "value" );
					if( ecpAttr != null )
					{
						EmailClaimType = ecpAttr.Value;
					}
				}
			}
		}

		/// <summary>
		/// Reads the cas user population provider node
		/// </summary>
		private void ReadCASSettings( XmlNode providerNode )
		{
			XmlNode casBaseURL = providerNode.Attributes.GetNamedItem( "casBaseUrl" );
			// A Cas provider without casBaseUrl leaves CASServerURL empty rather than failing.
			if( casBaseURL != null )
			{
				CASServerURL = casBaseURL.Value;
			}
		}

		/// <summary>
		/// Reads the SAML user population provider node
		/// </summary>
		private void ReadSAMLSettings( XmlNode providerNode )
		{
			/*
			* SAML certificate validation node
			*/
			XmlNode samlcvNode = providerNode.SelectSingleNode( "certificateValidation" );
			if( samlcvNode != null )
			{
				/*
				* validation mode attribute
				*/
				XmlNode vmAttr = samlcvNode.Attributes.GetNamedItem( "validationMode" );
				if( vmAttr != null )
				{
					X509CertificateValidationMode vm;
					// Unrecognised mode names are ignored, keeping ChainTrust and Online.
					if( Enum.TryParse( vmAttr.Value, out vm ) )
					{
						ValidationMode = vm;
					}
				}

				/*
				* revocation mode attribute
				*/
				XmlNode rmAttr = samlcvNode.Attributes.GetNamedItem( "revocationMode" );
				if( rmAttr != null )
				{
					X509RevocationMode rm;
					if( Enum.TryParse( rmAttr.Value, out rm ) )
					{
						RevocationMode = rm;
					}
				}
			}

			/*
			* serviceprovider certs
			*/
			XmlNode spNode = providerNode.SelectSingleNode( "serviceProvider" );
			if( spNode != null )
			{
				XmlNode scNode = spNode.SelectSingleNode( "signingCertificate" );
				if( scNode != null )
				{
					// Replaced with a fresh object so values from an earlier load cannot leak into
					// this certificate.
					SigningCertificate = new Certificate();
					ReadCertificate( scNode, SigningCertificate );
				}

				XmlNode ecNode = spNode.SelectSingleNode( "encryptionCertificate" );
				if( ecNode != null )
				{
					EncryptionCertificate = new Certificate();
					ReadCertificate( ecNode, EncryptionCertificate );
				}
			}

			/*
			* identityprovider metadata
			*/
			XmlNode metadataNode = providerNode.SelectSingleNode( "identityProvider/metadata" );
			if( metadataNode != null )
			{
				XmlNode urlAttr = metadataNode.Attributes.GetNamedItem( "url" );
				if( urlAttr != null )
				{
					MetadataURL = urlAttr.Value;
				}
			}
		}

		/// <summary>
		/// Reads a certificate node and populates the passed in object
		/// </summary>
		private void ReadCertificate( XmlNode certificateNode, Certificate cert )
		{
			// Each certificate attribute is optional and is only applied when present and
			// parseable, so unset fields keep whatever Certificate initialises them to.
			XmlNode storeLocationAttr = certificateNode.Attributes.GetNamedItem( "storeLocation" );
			if( storeLocationAttr != null )
			{
				StoreLocation location;
				if( Enum.TryParse( storeLocationAttr.Value, out location ) )
				{
					cert.StoreLocation = location;
				}
			}

			XmlNode storeNameAttr = certificateNode.Attributes.GetNamedItem( "storeName" );
			if( storeNameAttr != null )
			{
				StoreName storeName;
				if( Enum.TryParse( storeNameAttr.Value, out storeName ) )
				{
					cert.StoreName = storeName;
				}
			}

			XmlNode findValueAttr = certificateNode.Attributes.GetNamedItem( "findValue" );
			if( findValueAttr != null )
			{
				cert.FindValue = findValueAttr.Value;
			}
		}

		/// <summary>
		/// Reads the WSFed user population provider node
		/// </summary>
		private void ReadWSFedSettings( XmlNode providerNode )
		{
			/*
			* identityprovider metadata
			*/
			XmlNode metadataNode = providerNode.SelectSingleNode( "metadata" );
			if( metadataNode != null )
			{
				XmlNode urlAttr = metadataNode.Attributes.GetNamedItem( "url" );
				if( urlAttr != null )
				{
					MetadataURL = urlAttr.Value;
				}
			}
		}

		/// <summary>
		/// Reads the user population callback filter node
		/// </summary>
		private void ReadCallbackFilterNode( XmlNode node )
		{
			XmlNode cfNode = node.SelectSingleNode( "callbackFilter" );
			if( cfNode != null )
			{
				XmlNode modeAttr = cfNode.Attributes.GetNamedItem( "mode" );
				if( modeAttr != null )
				{
					CallbackFilterMode cfm;
					if( Enum.TryParse( modeAttr.Value, out cfm ) )
					{
						CallbackMode = cfm;
					}
				}

				XmlNodeList urlNodeList = cfNode.ChildNodes;
				// Only elements named add are used, compared case-insensitively; other children
				// and comments are skipped, and an add without url is dropped.
				foreach( XmlNode childNode in urlNodeList )
				{
					/*
					* url lists
					*/
					if( childNode.Name.Equals( "add", StringComparison.OrdinalIgnoreCase ) )
					{
						XmlNode urlAttr = childNode.Attributes.GetNamedItem( "url" );
						if( urlAttr != null )
						{
							// Duplicates are kept; no check is made for repeated URLs.
							CallbackURLs.Add( urlAttr.Value );
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the usage terms node
		/// </summary>
		private void ReadUsageTermsNode( XmlNode node )
		{
			XmlNode utNode = node.SelectSingleNode( "usageTerms" );
			if( utNode != null )
			{
				XmlNode requiredAttr = utNode.Attributes.GetNamedItem( "required" );
				// Only a literal "true" in any letter case enables the terms page; a missing or
				// other value leaves SplashScreen false and skips location, cache and expireTime
				// entirely.
				if( requiredAttr != null && string.Compare( requiredAttr.Value, "true", StringComparison.OrdinalIgnoreCase ) == 0 )
				{
					SplashScreen = true;
					XmlNode locationAttr = utNode.Attributes.GetNamedItem( "location" );
					if( locationAttr != null )
					{
						SplashScreenPage = locationAttr.Value;
					}

					XmlNode ssCache = utNode.Attributes.GetNamedItem( "cache" );
					if( ssCache != null )
					{
						bool ssC = true;
						// A failed parse leaves SplashScreenCached unchanged; the initial true is
						// overwritten by TryParse and never used.
						if( bool.TryParse( ssCache.Value, out ssC ) )
						{
							SplashScreenCached = ssC;
						}
					}

					XmlNode expireTimeAttr = utNode.Attributes.GetNamedItem( "expireTime" );
					if( expireTimeAttr != null )
					{
						long expireTime = 5;
						// A failed parse keeps the previous SplashExpireTime, e.g. "10m" leaves 5.
						if( long.TryParse( expireTimeAttr.Value, out expireTime ) )
						{
							SplashExpireTime = expireTime;
						}
					}
				}
			}
		}
		#endregion
	}
}
