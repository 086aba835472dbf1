namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   Interface for a service method registry.  Classes implementing this interface are required to service a mapping from
  ///   class/method pairs to the full path (namespace +  method name) for the service method (i.e. [Services.Core] and [AddDropdownMenuItemData]
  ///   required to provide [Services\Core\AddDropdownMenuItemData]).
  /// </summary>
  public interface IHttpServiceMethodRegistry
  {
    /// <summary>
    ///   Retrieves a service method definition based on the provider and method paths.
    /// </summary>
    /// <param name="fullPath">The full path of the requested service method.</param>
    HttpServiceMethodDefinition GetServiceMethodDefinition(string fullPath);
  }

}
