using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Reflection;

using Meldanix.Common;

namespace Meldanix.Services
{
  /// <summary>
  /// WebApiConfig
  /// </summary>
  public static class WebApiConfig
  {
    /// <summary>
    /// Http routing that supports both http and https
    /// </summary>
    public static void Register(HttpConfiguration config)
    {
      config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new AppServerRouteAssemblyResolver());
      config.Services.Replace(typeof(IHttpControllerTypeResolver), new DefaultHttpControllerTypeResolver(IsLoadableControllerType));

      // Web API routes
      config.MapHttpAttributeRoutes();
      
      // Used to interact with web api without using the request type counter.
      config.Routes.MapHttpRoute(
        name: "Configuration",
        routeTemplate: "api/fulltext/{controller}/{action}");
      
      config.Routes.MapHttpRoute(
        name: "DefaultApi",
        routeTemplate: "api/{controller}/{id}",
        defaults: new { id = RouteParameter.Optional }
      );
    }

    /// <summary>
    /// Web API's own test for a controller type. Under Mono a few types of Meldanix.Core name
    /// framework types that Mono does not ship (WIF, WPF, Workflow Foundation, SameSiteMode) and
    /// cannot be loaded: they are no controllers, and the scan goes on past them. The ArchiveLink site (part 013) scans with it too.
    /// </summary>
    internal static bool IsLoadableControllerType(Type type)
    {
      try
      {
        return type != null && type.IsClass && type.IsVisible && !type.IsAbstract
          && typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(type)
          && type.Name.Length > "Controller".Length && type.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase);
      }
      catch (TypeLoadException)
      {
        return false;
      }
    }

    /// <summary>
    /// Web Api assembly resolver. this inherits code from DefaultAssembliesResolver changes the following:
    /// GetAssemblies() 
    ///   - Web Api is normally auto loading all assemblies with folder /bin/ and when doing attribute routing will look at all controller types in 
    ///    all assemblies.  This is unique to this app server because it uses folder /bin/ for existing features, not web api, so we override to 
    ///    block certain API assemblies and reduce web api start up time.
    /// </summary>
    internal class AppServerRouteAssemblyResolver : IAssembliesResolver
    {
      /// <summary>
      /// Gets a collection of the types of Web API assemblies (located in the current AppDomain).
      /// </summary>
      /// <returns>A collection of the Web API assemblies.</returns>
      public ICollection<Assembly> GetAssemblies()
      {
        return GetAssembliesForAttributeRouting(AppDomain.CurrentDomain.GetAssemblies());
      }  //  GetAssemblies()
      
      /// <summary>
      /// NEVER scan for API types in Meldanix.WebApi.Facet.*, it is just a security vulnerability and 
      /// not required since routing for Facets is built into it and does not need to be in the routing table.
      /// </summary>
      internal ICollection<Assembly> GetAssembliesForAttributeRouting(Assembly[] assemblies)
      {
        Guard.VerifyArgumentNotNull(assemblies);
         
        return (from assembly in assemblies where StringUtils.Contains(assembly.GetName().Name, "Meldanix.WebApi.Facet.", StringComparison.OrdinalIgnoreCase) == false select assembly).ToList();
      }  //  GetAssembliesForAttributeRouting(Assembly[] assemblies)
    }  //  AppServerRouteAssemblyResolver
  }  //  class WebApiConfig
}  //  namespace Meldanix.Services
