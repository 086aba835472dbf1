using Meldanix.Applications.Web.EmbeddedResourceProvider;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Routing;
using System.Web.SessionState;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security.AntiForgery;

namespace Meldanix.Applications.Web.DataAccess
{
    /// <summary>
    /// Use this attribute to decorate classes that will be marked as data sources
    /// </summary>
    internal class DataService : Attribute
    {
        public DataService()
        {
            EndpointPrefix = "";
        }

        /// <summary>
        /// Prefix endpoints exposed by methods in this class
        /// </summary>
        public string EndpointPrefix { get; set; }
    }

    /// <summary>
    /// Use this attribute to decorate methods that will be exposed via the data access routing mechanism
    /// </summary>
    internal class HttpMethod : Attribute
    {
        public HttpMethod()
        {
            ExposeClientside = true;
            RouteUrl = "";
            IdKeyName = "ids";
        }

        /// <summary>
        /// Optionally specify whether a method can be called clientside
        /// Defaults to true.
        /// </summary>
        public bool ExposeClientside { get; set; }

        /// <summary>
        /// Set url to route to for exposed methods (e.g. UserProfiles)
        /// Note:  this endpoint will be created under the endpoint prefix of the class
        /// See the DataService attribute for details
        /// </summary>
        public string RouteUrl { get; set; }

        /// <summary>
        /// Rename the clientside functions registered clientside
        /// Defaults to the name of the method
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Optional identifier used in URL to identify a node id
        /// Set to the first parameter found in the parameter list
        /// or an empty string if no parameters are present
        /// </summary>
        internal string IdKeyName { get; set; }
    }

    /// <summary>
    /// Encapsulates methods to expose endpoints clientside.
    /// </summary>
    public sealed class DataAccess
    {
        /// <summary>
        /// Lazy makes creating the singleton thread-safe; the static state itself is built once by
        /// the static constructor.
        /// </summary>
        private static Lazy<DataAccess> _instance = new Lazy<DataAccess>();

        private static readonly string _bootstrapBlock;
        private static readonly string _rawScripts;

        /// <summary>
        /// Singleton instance for DataAccess
        /// </summary>
        public static DataAccess Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Runs once per AppDomain; an exception here makes every later use of the type fail with
        /// TypeInitializationException.
        /// </summary>
        static DataAccess()
        {
            // The bootstrap block is built from reflection over the assembly once and reused for
            // every request.
            _bootstrapBlock = GenerateBootstrapBlock(GetServices());

            // A temporary Page is only needed to resolve the web resource URL outside a real
            // request page.
            using (var page = new System.Web.UI.Page())
            {
                _rawScripts = string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>{1}" +
                    "<script type=\"text/javascript\">{2}</script>",
                                   EmbeddedScripts.GetWebResourceUrl(page, "Meldanix.Web.Resources.Scripts.DataAccess.js"),
                                   Environment.NewLine,
                                   _bootstrapBlock);
            }
        }

        /// <summary>
        /// Emits javascript to register services inside the client
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        private static string GenerateBootstrapBlock(
            Dictionary<DataService, IEnumerable<HttpMethod>> services
            )
        {
            var builder = new StringBuilder(256);
            foreach (var dataService in services.Keys)
            {
                // Methods with ExposeClientside set to false still get server routes but are not
                // registered in the browser.
                var httpMethods = services[dataService].Where(sm => sm.ExposeClientside);
                foreach (var method in httpMethods)
                {
                    // Everything from the first '{' on is dropped, e.g. "Items/{ids}" becomes
                    // "Items/", so the client gets the fixed part of the route.
                    var route = method.RouteUrl.Split('{')[0];
                    // Values are inserted into quoted JavaScript without escaping, so names
                    // containing a quote would break the emitted script.
                    builder.AppendFormat("DataAccess.registerService('{0}','{1}','{2}','{3}');",
                                         dataService.EndpointPrefix + "/" + route,
                                         method.ClientName,
                                         method.IdKeyName,
                                         dataService.EndpointPrefix);
                }

            }
            return builder.ToString();
        }
        /// <summary>
        /// Emits clientside data access code
        /// </summary>
        /// <param name="erm">The configured EmbeddedResourceManager needed to generate script data</param>
        public void RegisterClientsideData(EmbeddedResourceManager erm)
        {
            // The library script is included with an Id and keyed by its resource name, so it is
            // added once; the bootstrap block gets a new key each call and is added again on every
            // call.
            erm.Scripts.Include<EmbeddedScripts>("DataAccess", "Meldanix.Web.Resources.Scripts.DataAccess.js")
            .IncludeInnerText(_bootstrapBlock);
        }

        /// <summary>
        /// Returns the string resulting from converting dataservice attributes
        /// into clientside script
        /// </summary>
        /// <returns></returns>
        public string Emit()
        {
            return _rawScripts;
        }

        /// <summary>
        /// Returns all services in the assembly containing the DataService type and all 
        /// their HttpMethod attributes
        /// </summary>
        /// <returns></returns>
        private static Dictionary<DataService, IEnumerable<HttpMethod>> GetServices()
        {
            var dataAssembly = typeof(DataService).Assembly;
            var retVal = new Dictionary<DataService, IEnumerable<HttpMethod>>();
            foreach (var type in Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(dataAssembly))
            {
                // Attributes are searched and read with inherit set to true, so a subclass that only
                // inherits the attribute is included.
                if (type.GetCustomAttributes(typeof(DataService), true).Length > 0)
                {
                    var ds = type.GetCustomAttribute(typeof(DataService), true) as DataService;
                    var httpMethods = new List<HttpMethod>();

                    // Only public instance methods are considered; static handler methods are
                    // never exposed.
                    foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    {
                        var methodAttributes = m.GetCustomAttributes(typeof(HttpMethod), true);
                        if (methodAttributes.Length > 0)
                        {
                            // Only the first HttpMethod attribute on a method is used.
                            var serviceMethod = methodAttributes[0] as HttpMethod;
                            var parameters = m.GetParameters();
                            // Changes the attribute instance from reflection; the id key is the
                            // first parameter's name, or empty when there are no parameters.
                            serviceMethod.IdKeyName = parameters.Length > 0 ? parameters[0].Name : "";
                            if (StringUtils.IsNullOrEmpty(serviceMethod.ClientName))
                            {
                                serviceMethod.ClientName = m.Name;
                            }
                            httpMethods.Add(serviceMethod);
                        }
                    }
                    if (retVal.ContainsKey(ds))
                    {
                        retVal[ds] = retVal[ds].Concat(httpMethods).ToList();
                    }
                    else
                    {
                        retVal.Add(ds, httpMethods);
                    }
                }
            }
            return retVal;
        }//GetServices()
    }

    /// <summary>
    /// When a client requests one of the methods that are set up to be routed
    /// to using the HttpMethod attribute, an instance is passed via the route
    /// to that type which derives from MeldanixRoutableHandler which is able to then
    /// execute the method based on information available in the route.
    /// </summary>
    public class DataAccessRouter : IRouteHandler
    {
        public DataAccessRouter()
        {
        }

        public string MethodName { get; set; }

        public Type HandlerType { get; set; }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            // The handler type must have a public parameterless constructor; a new instance is
            // created for each request.
            object handler = Activator.CreateInstance(HandlerType);

            // add route data to handler if it's a MeldanixRoutableHandler
            if (handler is MeldanixRoutableHandler)
            {
                ((handler as MeldanixRoutableHandler)).RouteData = requestContext.RouteData;
            }

            // A type that is not an IHttpHandler yields null here.
            return handler as IHttpHandler;
        }

        /// <summary>
        /// Initiate DataService methods registered under each class
        /// </summary>
        /// <param name="routes"></param>
        private static void RegisterRoutes(RouteCollection routes)
        {
            // Every route registered in this call shares one random controller value.
            var controller = "ObDataAccess-" + Guid.NewGuid().ToString(); // should be a unique guid or static id value
            var type = typeof(DataService);

            // find all types with the attribute DataService in the assembly that declares it
            foreach (var assemblyType in Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(type.Assembly))
            {
                if (assemblyType.GetCustomAttributes(type, true).Length > 0)
                {
                    var prefix = (assemblyType.GetCustomAttribute(type, true) as DataService).EndpointPrefix;
                    foreach (var methodInfo in assemblyType.GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    {
                        var methodAttributes = methodInfo.GetCustomAttributes(typeof(HttpMethod), true);
                        if (methodAttributes.Length > 0)
                        {
                            var methodParamaters = methodInfo.GetParameters();
                            var attribute = methodAttributes[0] as HttpMethod;
                            IRouteHandler routeHandler = new DataAccessRouter() { HandlerType = assemblyType, MethodName = methodInfo.Name };
                            // The route URL is the class prefix, a slash, then the method's
                            // RouteUrl, e.g. "Resources/DialogManager".
                            var route = new Route(prefix + "/" + attribute.RouteUrl,
                                                        routeHandler);

                            var routeValues = new RouteValueDictionary
                                                {
                                                    { "controller", controller },
                                                };

                            if (methodParamaters.Length > 0)
                            {
                                // The first parameter defaults to an empty string, so the URL can
                                // leave it out.
                                routeValues.Add(methodParamaters[0].Name, "");
                            }

                            route.Defaults = routeValues;
                            // Names follow "Type.Method"; RouteCollection.Add throws if a name is
                            // already registered, so calling Initialize twice fails.
                            routes.Add(assemblyType.Name + "." + methodInfo.Name, route);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must run before requests arrive so that RouteTable holds the data service routes.
        /// </summary>
        public static void Initialize()
        {
            RegisterRoutes(RouteTable.Routes);
        }
    } // class DataAccessRouter

    /// <summary>
    /// IReadOnlySessionState gives handlers read access to session without taking the exclusive
    /// session lock.
    /// </summary>
    public abstract class MeldanixRoutableHandler : MeldanixBaseHandler, IReadOnlySessionState
    {
        private static readonly Object _mutex = new Object();
        /// <summary>
        /// Shared by every handler type and keyed by handler type name and method name.
        /// </summary>
        private static Dictionary<string, MethodData> _cachedMethods = new Dictionary<string, MethodData>();

        private static readonly string RESPONSE_TYPE = "application/json";
        /// <summary>
        /// Set by the IRouteHandler which is responsible
        /// for exposing metadata about the route/HttpMethod executing (e.g. originating query
        /// parameters, etc.)
        /// </summary>
        public RouteData RouteData { get; set; }

        /// <summary>
        /// Call the function represented by this route handler based on HttpMethod metadata
        /// The result is serialized to JSON.
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            // The route handler has to be the DataAccessRouter that created this handler, as it
            // carries the method name.
            var handler = (RouteData.RouteHandler as DataAccessRouter);
            var Response = context.Response;
            try
            {
                var result = ExecuteMethod(handler.MethodName);
                Response.ContentType = RESPONSE_TYPE;
                Response.Write(MeldanixWebUtility.JSON.Instance.SerializeObject(result));
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                Response.StatusCode = 400;
                Response.StatusDescription = "Invalid method";
            }
        }

        /// <summary>
        /// Execute method based on arguments in HttpRequest
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        private object ExecuteMethod(string methodName)
        {
            var request = HttpContext.Current.Request;
            var cacheKey = GetType().FullName + "." + methodName;

            // The check and the read run under the same lock as the add in CacheMethodData.
            MethodData method;
            lock (_mutex)
            {
                if (!_cachedMethods.ContainsKey(cacheKey))
                {
                    CacheMethodData(methodName);
                }

                method = _cachedMethods[cacheKey];
            }

            // Convert our params from strings to their actual types
            var arguments = new object[method.Parameters.Length];
            int argumentCount = 0;
            foreach (var p in method.Parameters)
            {
                // value represented by parameter name in route data
                string paramValue = string.Empty;

                var paramName = p.Name;

                // First try routedata collection
                // Then try querystring
                // Then try body params
                if (this.RouteData != null)
                {
                    paramValue = RouteData.Values[paramName] as string;
                }

                if (request.HttpMethod.Equals("GET", StringComparison.InvariantCultureIgnoreCase)
                    && StringUtils.IsNotNullOrEmpty(request.QueryString[paramName]))
                {
                    paramValue = request.QueryString[paramName];
                }

                if (request.HttpMethod.Equals("POST", StringComparison.InvariantCultureIgnoreCase)
                    && StringUtils.IsNotNullOrEmpty(request.Form[paramName]))
                {
                    paramValue = request.Form[paramName];
                }

                // A parameter whose type has no string converter receives null; an empty string
                // given to a number converter throws, which leads to a 400.
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(p.ParameterType);
                arguments[argumentCount] = null;
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                {
                    arguments[argumentCount] = converter.ConvertFromString(paramValue);
                }
                argumentCount++;
            }

            // Runs on the current handler instance, so the method must be declared on this handler
            // type.
            return method.Metadata.Invoke(this, arguments);
        }

        /// <summary>
        /// Validate that method exists and can be found the HttpMethod attribute then
        /// cache metadata about it to MeldanixRoutableHandler's cache.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        private void CacheMethodData(string methodName)
        {
            lock (_mutex)
            {
                // Checked again inside the lock so concurrent first requests add the entry only
                // once.
                var cacheKey = GetType().FullName + "." + methodName;
                if (!_cachedMethods.ContainsKey(cacheKey))
                {
                    var methodInfo = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);

                    if (methodInfo == null)
                    {
                        throw new InvalidOperationException("Invalid server method.");
                    }

                    // Blocks public methods that were never marked for routing from being called
                    // by name.
                    if (methodInfo.GetCustomAttributes(typeof(HttpMethod), true).Length < 1)
                    {
                        throw new InvalidOperationException("Class method was not marked as a service method.");
                    }

                    _cachedMethods.Add(cacheKey, new MethodData()
                    {
                        Metadata = methodInfo,
                        Parameters = methodInfo.GetParameters()
                    });
                }
            }
        }

        /// <summary>
        /// Caches routed methods
        /// </summary>
        private class MethodData
        {
            public System.Reflection.MethodInfo Metadata { get; set; }
            public System.Reflection.ParameterInfo[] Parameters { get; set; }
        }
    }
}
