/*
 * Reads the settings of one Meditech-type external system and caches them per datasource and
 * external system ID. Most properties look up a mapped name and fall back to a default when it is
 * missing. Two values are computed lazily and then cached on the instance under double-checked
 * locking: the numeric form of the retrieval prefix and the bytes of the default image document.
 * CreateRetrievalID joins that prefix with a freshly generated key, and DocumentListener stores
 * the result as a keyword.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Configuration;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Integrations.Meditech
{
	public class MeditechSettings : ExternalSystemSettingsBase
	{
		/// <summary>
		/// Remains null until the first successful load. If loading fails it stays null, so the
		/// next call tries again.
		/// </summary>
		private byte[] _defaultImageDocumentBytes;
		private readonly object _lock = new object();
		private string _retPrefix = String.Empty;

		/// <summary>
		/// The type is stored in _type, which both Load and CreateRetrievalID rely on.
		/// </summary>
		private MeditechSettings( ExternalSystemType externalSystemType = ExternalSystemType.Meditech )
			: base( externalSystemType )
		{
		}

		public int AccountNumberMaskLength
		{
			get
			{
				return GetSettingFromKey( "Account Number Mask Length", 0 );
			}
		}

		public bool AttemptIntegratedAuthentication
		{
			get
			{
				return GetSettingFromKey( "Attempt Integrated Authentication", false );
			}
		}

		public bool AllowMeditechIntegratedAuthentication
		{
			get
			{
				return GetSettingFromKey( "Allow Meditech Integrated Authentication", false );
			}
		}

		public bool AllowProxyUserLogin
		{
			get
			{
				return GetSettingFromKey( "Allow Proxy User Login", false );
			}
		}

		public string ProxyUserName
		{
			get
			{
				return GetSettingFromKey( "Proxy User Name", string.Empty );
			}
		}

		public string ChartPopURL
		{
			get
			{
				return GetSettingFromKey( "ChartPop URL", string.Empty );
			}
		}

		public string DefaultDocumentTypeName
		{
			get
			{
				return GetSettingFromKey( "Default Document Type Name", string.Empty );
			}
		}

		public int DefaultImageDocumentID
		{
			get
			{
				return GetSettingFromKey( "Default Image Document ID", 0 );
			}
		}

		public string DocPopURL
		{
			get
			{
				return GetSettingFromKey( "DocPop URL", string.Empty );
			}
		}

		public string MeditechListenerAddress
		{
			get
			{
				return GetSettingFromKey( "Listener Address", string.Empty );
			}
		}

		public int MeditechListenerPort
		{
			get
			{
				return GetSettingFromKey( "Listener Port", 0 );
			}
		}

		public int MrnMaskLength
		{
			get
			{
				return GetSettingFromKey( "MRN Mask Length", 0 );
			}
		}

		public string PatientWindowURL
		{
			get
			{
				return GetSettingFromKey( "PatientWindow URL", string.Empty );
			}
		}

		public string RetrievalPrefix
		{
			get
			{
				return GetSettingFromKey( "Retrieval Prefix", string.Empty );
			}
		}

		public string RetrievalPrefixAsASCIICode
		{
			get
			{
				// The result is computed once per instance. A later change to the prefix setting
				// is not seen by this instance.
				if( String.IsNullOrEmpty( _retPrefix ) )
				{
					lock( _lock )
					{
						if( String.IsNullOrEmpty( _retPrefix ) )
						{
							int prefixNum = 0;
							// A numeric prefix is used as it is. For example, "7" gives "7".
							if( !int.TryParse( RetrievalPrefix, out prefixNum ) )
							{
								// A single non-numeric character becomes its character code. For
								// example, "A" gives "65".
								if( RetrievalPrefix.Length == 1 )
								{
									prefixNum = ( int ) RetrievalPrefix[ 0 ];
								}
								else
								{
									// An empty prefix or one of several non-numeric characters,
									// such as "AB", throws here on every call, since nothing gets
									// cached.
									throw new InvalidConfigurationException( "Meditech Retrieval Prefix: '"
																			+ RetrievalPrefix
																			+ "' is not properly configured." );
								}
							}
							_retPrefix = prefixNum.ToString();
						}
					}
				}
				return _retPrefix;
			}
		}

		public int OperationTimeoutInMs
		{
			get
			{
				return GetSettingFromKey( "Operation Timeout", -1 );
			}
		}
		public bool ExcludeExternalSystemIdFromRetrievalId
		{
			get
			{
				return GetSettingFromKey( "Exclude External System ID from Retrieval ID", false );
			}
		}

		/// <summary>
		/// With prefix "A" and generated key 1234, the ID is "65_1234" when the external system ID
		/// is excluded. For an instance loaded with external system ID 2 it is "2_65_1234".
		/// </summary>
		public string CreateRetrievalID( Session session )
		{
			long keyID = KeyGenerator.GenerateLegacyKey( session.DataSourceName, LegacyKeys.OemID );
			if( ExcludeExternalSystemIdFromRetrievalId )
			{
				 return RetrievalPrefixAsASCIICode + "_" + keyID.ToString();
			}
			else
			{
				// _type was cast from the external system ID in Load, so this prefix repeats that
				// ID.
				return ( ( long )_type ).ToString() + "_" + RetrievalPrefixAsASCIICode + "_" + keyID.ToString();
			}
		}

		public byte[] GetDefaultImageDocumentBytes( Session session )
		{
			// The session is used only by the call that performs the load. Later calls return the
			// cached bytes whatever session they pass.
			if( _defaultImageDocumentBytes == null )
			{
				lock( _lock )
				{
					if( _defaultImageDocumentBytes == null )
					{
						_defaultImageDocumentBytes = loadDefaultImageDocumentBytes( session );
					}
				}
			}

			return _defaultImageDocumentBytes;
		}

		private byte[] loadDefaultImageDocumentBytes( Session session )
		{
			byte[] bytes = null;
			// ID 0, the default when the setting is missing, uses the built-in surrogate TIFF
			// instead of a stored document.
			if( DefaultImageDocumentID == 0 )
			{
				WarningLogWriter.Write( "Warning: No default Image Document configured. "
										+ "Loading DefaultImageDocument from OnBase System" );
				bytes = TiffUtil.DefaultSurrogateTiffImage;
			}
			else
			{
				DocumentDataProvider provider = new DocumentDataProvider( session );
				Document defaultDocument = null;
				// Document query security is overridden, so the configured document loads no
				// matter what the calling user's rights are.
				using( session.Security.OverrideDocumentQuerySecurityChecks() )
				{
					defaultDocument = Document.FromID( session, DefaultImageDocumentID );
				}
				if( defaultDocument == null )
				{
					ErrorViewerWriter.Write( 0, "Error Loading DefaultImageDocument with ID#(" + DefaultImageDocumentID.ToString() + ") from OnBase System", Microsoft.Extensions.Logging.LogLevel.Error );
					return null;
				}
				// View and native-view privilege checks are overridden while the TIFF rendition of
				// the latest revision is read into memory.
				using( session.Security.OverrideDocumentTypePrivilegeChecks(
					new List<DocumentPrivilege> { DocumentPrivilege.View, DocumentPrivilege.ViewNative } ) )
				{
					bytes = StreamUtils.CopyStreamToByteArray(
						provider.GetDocument( defaultDocument.DefaultRenditionOfLatestRevision, ContentType.TiffImage ).Stream );
				}
			}
			return bytes;

		}

		public static MeditechSettings GetSettings( string dataSourceName, long externalSystemID = 2 )
		{
			// The entity key includes the external system ID, so each Meditech system has its own
			// cached settings within a datasource.
			string entityKey = String.Format( "{0}_{1}", CacheKey.MeditechSettings, externalSystemID.ToString( CultureInfo.InvariantCulture ) );
			return
				CoreUtility.GetDatasourceCollection<MeditechSettings>( dataSourceName, d => { return Load( dataSourceName, externalSystemID ); }, CacheKey.MeditechSettings, entityKey );
		}
		public static MeditechSettings GetSettings( string dataSourceName, ExternalSystemType externalSystemType = ExternalSystemType.Meditech )
		{
			// The enum value is used directly as the external system ID.
			return GetSettings( dataSourceName, ( long ) externalSystemType );
		}

		private static MeditechSettings Load( string dsn, long externalSystemID )
		{
			// The ID is cast back to ExternalSystemType, so both the settings' type and the system
			// lookup use the same value.
			MeditechSettings set = new MeditechSettings( ( ExternalSystemType ) externalSystemID );

			var esm = ExternalSystemManager.GetExternalSystemManager( dsn );
			var es = esm.GetExternalSystem( ( ExternalSystemType ) externalSystemID, 0 );
			foreach( ExternalSystemValue value in es.Values )
			{
				set._settings.Add( value.MappedName, value.MappedValue );
			}
			return set;
		}
		
	}
}
