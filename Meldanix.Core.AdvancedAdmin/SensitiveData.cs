using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Services.Client;
using Microsoft.Extensions.Logging;
using AuthenticationTypes = Meldanix.Services.Client.ServiceLoginInformation.AuthType;

namespace Meldanix.Core.AdvancedAdmin
{
  /// <summary>
  /// Container for encapsulating sensitive data for remote connections.
  /// </summary>
  [Serializable]
  internal sealed class SensitiveData : ISerializable
  {
    private const string SerializedVersionPropName = "SerializedVersion";
    private const string UserNamePropName = "UserName";
    private const string PasswordPropName = "Password";
    private const string ODBCNamePropName = "ODBCName";
    private const string AppServerUrlPropName = "AppServerUrl";
    private const string DomainPropName = "Domain";
    private const string InstitutionIDPropName = "InstitutionID";
    private const string AuthTypePropName = "AuthType";
    private const string IsServiceAccountPropName = "IsServiceAccount";

    private readonly byte[] _password;
    private readonly long _institutionID;
    private readonly ServiceLoginInformation.AuthType _authType;

    public static SensitiveData Deserialize( byte[] serializedobject )
    {
      object obj = null;

      // Create a MemoryStream object and receive encapsulated data.
      using( MemoryStream ms = new MemoryStream( serializedobject, 0, serializedobject.Length ) )
      {
        // The Read method of the BinaryFormatter reads a MemoryStream
        // and converts data to an instance of the appropriate object.
        obj = new BinaryFormatter() { Binder = new SensitiveDataDeserializationBinder() }.Deserialize( ms );
      }

      return obj as SensitiveData;
    }

    private readonly string _userName = String.Empty;
    private readonly string _domain = String.Empty;
    private string _dataSourceName = String.Empty;
    private string _appServerUrl = String.Empty;
    private readonly bool _isServiceAccount = true;
    private readonly long _serializedversion = 3;

    /// <summary>
    /// Default constructor
    /// </summary>
    public SensitiveData() { }

    /// <summary>
    /// We need a custom serializer, because we have implemented ISerializable, thus this constructor must be defined.
    /// </summary>
    public SensitiveData( SerializationInfo info, StreamingContext context )
    {
      Guard.VerifyArgumentNotNull( info, "info" );

      // Retrieve serialized values.
      _serializedversion = info.GetInt64( SerializedVersionPropName );
      _userName = info.GetString( UserNamePropName );
      _password = ( byte[] )info.GetValue( PasswordPropName, typeof( byte[] ) );
      _dataSourceName = info.GetString( ODBCNamePropName );
      _appServerUrl = info.GetString( AppServerUrlPropName );
      if( _serializedversion > 1 )
      {
        _domain = info.GetString( DomainPropName );
        _institutionID = info.GetInt64( InstitutionIDPropName );
        _authType = ( ServiceLoginInformation.AuthType )( int )info.GetInt64( AuthTypePropName );
      }
      else
      {
        _authType = AuthenticationTypes.Windows;
      }
      if( _serializedversion > 2 )
      {
        _isServiceAccount = info.GetBoolean( IsServiceAccountPropName );
      }
    }

    /// <summary>
    /// Create an object that aggregates connection information
    /// </summary>
    public SensitiveData( string datasourcename, string url, string username, byte[] password, ServiceLoginInformation.AuthType authenticationtype, long institutionid, bool isserviceaccount )
    {
      // Parameter validation
      Guard.StringIsNotNullOrWhitespace( username, "username" );
      Guard.VerifyArgumentNotNull( password, "password" );
      if( institutionid < 0 )
      {
        throw new ArgumentException( string.Format( "Invalid institution id {0}", institutionid ) );
      }

      _dataSourceName = datasourcename;
      _appServerUrl = string.IsNullOrWhiteSpace( url ) ? string.Empty : url;
      _userName = username;
      _password = password;
      _authType = authenticationtype;
      _institutionID = institutionid;
      _isServiceAccount = isserviceaccount;
    }

    #region Properties

    /// <summary>
    /// User name
    /// </summary>
    public string UserName
    {
      get
      {
        return _userName;
      }
    }

    /// <summary>
    /// Domain
    /// </summary>
    public string Domain
    {
      get
      {
        return _domain;
      }
    }

    /// <summary>
    /// Password encrypted with logon key
    /// </summary>
    public byte[] Password
    {
      get
      {
        return _password;
      }

    }

    /// <summary>
    /// Institution ID to direct connect to.
    /// </summary>
    public long InstitutionID
    {
      get
      {
        return _institutionID;
      }
    }

    /// <summary>
    /// Data Source Name
    /// </summary>
    public string DataSourceName
    {
      get
      {
        return _dataSourceName;
      }
      set
      {
        _dataSourceName = value;
      }
    }

    /// <summary>
    /// AppServer URL
    /// </summary>
    public string AppServerUrl
    {
      get
      {
        return _appServerUrl;
      }
      set
      {
        _appServerUrl = value;
      }
    }

    /// <summary>
    /// Allows clients to identify the authentication type for the created connection.
    /// </summary>
    public ServiceLoginInformation.AuthType AuthenticationType
    {
      get
      {
        return _authType;
      }
    }

    /// <summary>
    /// TRUE if this is a service account and we're using /r/Create
    /// </summary>
    public bool IsServiceAccount
    {
      get
      {
        return _isServiceAccount;
      }
    }
    /// <summary>
    /// Serialized version. This is used for backwards compatibility of serialized connections in the master archive
    /// version wise. The current version even if nothing changes (or no new properties are added) will always need to
    /// be incremented with every release.
    /// </summary>
    public long SerializedVersion
    {
      get
      {
        return _serializedversion;
      }
    }

    #endregion

    #region ISerializable Members

    /// <summary>
    /// Serialization information
    /// </summary>
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Parameter validation
      Guard.VerifyArgumentNotNull( info, "info" );

      // Update AAConnection Serialization by adding using the SerializationInfo object (info).
      info.AddValue( SerializedVersionPropName, SerializedVersion );

      info.AddValue( UserNamePropName, UserName );
      info.AddValue( PasswordPropName, Password );
      info.AddValue( ODBCNamePropName, DataSourceName );
      info.AddValue( AppServerUrlPropName, AppServerUrl );
      info.AddValue( DomainPropName, Domain );
      info.AddValue( InstitutionIDPropName, InstitutionID );
      info.AddValue( AuthTypePropName, ( long ) AuthenticationType );
      info.AddValue( IsServiceAccountPropName, IsServiceAccount );
    }
    #endregion

    #region Methods / IO

    /// <summary>
    /// Serialize this property bag
    /// </summary>
    public byte[] Serialize()
    {
      byte[] data = null;

      // Create a MemoryStream.
      using( System.IO.MemoryStream ms = new System.IO.MemoryStream() )
      {

        // BinaryFormatter.Serialize has a param that takes a Stream. So we are wrapping the MemoryStream.
        new BinaryFormatter() { Binder = new SensitiveDataSerializationBinder() }.Serialize( ms, this );

        // Rewind the MemoryStream to its BEGINNING to read it.
        ms.Seek( 0, SeekOrigin.Begin );

        // Dump MemoryStream to bytes.
        data = new byte[ ms.Length ];
        ms.Read( data, 0, data.Length );
      }

      return data;
    }
    #endregion

    #region Methods / Scrub

    /// <summary>
    /// Safely erase key data
    /// </summary>
    public void Scrub()
    {
      using( RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider() )
      {
        rng.GetBytes( _password );
      }

      // Clear the password
      Array.Clear( _password, 0, _password.Length );
    }

    #endregion

    #region Methods / Validation

    /// <summary>
    /// Validate the secure connection info for the given connection format
    /// </summary>
    /// <returns>TRUE if the current properties are valid for the file format</returns>
    public bool IsValid()
    {
      bool valid = false;

      // Make sure we have data
      if( string.IsNullOrWhiteSpace( DataSourceName ) && string.IsNullOrWhiteSpace( AppServerUrl ) )
      {
        Utilities.Log( LogLevel.Error, "URL and Data Source Name cannot both be empty" );
      }
      else if( string.IsNullOrWhiteSpace( UserName ) )
      {
        Utilities.Log( LogLevel.Error, "Invalid User {0}", AuthenticationType == AuthenticationTypes.SAML ? "Code" : "Name" );
      }
      else if( AuthenticationType == AuthenticationTypes.SAML )
      {
        // No password necessary, not stored
        valid = true;
      }
      else if( null == Password || 0 == Password.Length )
      {
        Utilities.Log( LogLevel.Error, "Password cannot be empty" );
      }
      else
      {
        // Valid
        valid = true;
      }

      return valid;
    }

    #endregion
  }
}
