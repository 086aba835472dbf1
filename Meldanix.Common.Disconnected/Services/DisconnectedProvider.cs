using Meldanix.Services;
using Meldanix.Types;
using System;

namespace Meldanix.Common.Disconnected.Services
{
  /// <summary>
  /// This is the base service provider for disconnected sessions in the API.
  /// </summary>
  public class DisconnectedProvider : ServiceProviderSkeleton
  {
    #region Fields
    private const string BASE_DISCONNECTED_PROVIDER_NAME = "DISCONNECTED";
    private const string SEPARATOR = ":";
    private readonly string _fullServiceProviderName;
    /// <summary>
    /// Holds "disconnected:" in lower case, used for the case-insensitive prefix test in
    /// IsServiceProviderDisconnected.
    /// </summary>
    private static readonly string NAME_COMPARISON_STRING = BASE_DISCONNECTED_PROVIDER_NAME.ToLower() + SEPARATOR;
    #endregion

    #region Constructors

    /// <summary>
    /// This constructor is used for the base DisconnectedProvider. Provides its name
    /// </summary>
    public DisconnectedProvider()
    {
      // The base provider's name has no separator or suffix, only "DISCONNECTED".
      _fullServiceProviderName = BASE_DISCONNECTED_PROVIDER_NAME;
    }

    /// <summary>
    /// This constructor is used for the normal disconnected sessions. It prepends a
    /// prefix to the base service provider name.
    /// </summary>
    /// <param name="serviceProviderName">
    /// This is the name of the non-disconnected service provider available at the server.
    /// </param>
    protected DisconnectedProvider(string serviceProviderName)
    {
      // For example, a server provider named "Main" is exposed here as "DISCONNECTED:Main".
      _fullServiceProviderName = GenerateDisconnectedServiceProviderName(serviceProviderName);
    }
    #endregion

    #region Methods

    /// <see cref="IServiceProvider.Name"/>
    public override string Name
    {
      get { return _fullServiceProviderName; }
    }

    /// <summary>
    /// This method generates a disconnected service provider name based on the
    /// given service provider name.
    /// </summary>
    /// <param name="baseServiceProviderName">Service provider name provided by the server</param>
    /// <returns>A full disconnected service provider name to be used in the API.</returns>
    internal static string GenerateDisconnectedServiceProviderName(string baseServiceProviderName)
    {
      // The name is joined as given, with no trimming or case change. A null argument joins as
      // empty and gives "DISCONNECTED:".
      return BASE_DISCONNECTED_PROVIDER_NAME + SEPARATOR + baseServiceProviderName;
    }

    /// <summary>
    /// Determines if the given service provider name is the name of a service provider
    /// that supports the disconnected protocol in the API.
    /// </summary>
    /// <param name="serivceProviderName"></param>
    /// <returns>true if the service provider name is of a service provider that supports
    /// the disconnected protocol.  Otherwise, false.</returns>
    internal static bool IsServiceProviderDisconnected(string serivceProviderName)
    {
      // The second test accepts any name starting with DISCONNECTED in any case, with or without
      // the separator. So both the bare base name and prefixed names return true. A null name
      // throws NullReferenceException.
      return (serivceProviderName.ToLower().StartsWith(NAME_COMPARISON_STRING))
        || serivceProviderName.ToUpper().StartsWith(BASE_DISCONNECTED_PROVIDER_NAME);
    }

    /// <see cref="IServiceProvider.GetAuthenticator"/>
    public override IAuthenticator GetAuthenticator(object authToken)
    {
      // Disconnected providers never supply an authenticator, so any caller asking for one gets
      // NotSupportedException.
      throw new NotSupportedException();
    }
    #endregion
  }
}
