using Meldanix.Applications.Web.SOA;
using Meldanix.Logging;
using Meldanix.Public;
using System;
using System.Net;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;
using System.Web.Http.ExceptionHandling;
using System.Web.Http.Filters;
using System.Web.Http.WebHost;

namespace Meldanix.Applications.Web.WebApi
{
    /// <summary>
    /// Provides common configuration for all WebApi instances.
    /// </summary>
    public class MeldanixWebApiBaseConfig
    {
        /// <summary>
        /// Registers base configuration for WebApi instances in the OnBase web framework.
        /// </summary>
        /// <param name="onRegisterAction">An extra action to be performed after the registration if configuration occurs.</param>
        public static void Register(Action<HttpConfiguration> onRegisterAction = null)
        {
            // GlobalConfiguration.Configure runs the setup and then calls EnsureInitialized on the
            // global configuration.
            GlobalConfiguration.Configure((config) => Register(config, onRegisterAction));
        }

        private static void Register(HttpConfiguration config, Action<HttpConfiguration> onRegisterAction)
        {
            #region Attribute routing

            //Enable Attribute routing
            config.MapHttpAttributeRoutes();
            #endregion

            #region Exception Handling


            // Add a custom error handler that routes WebApi errors into our ErrorViewer
            config.Services.Add(typeof(IExceptionLogger), new DiagnosticsLogger());

            // Add a custom controller selector that returns HTTP 404 response when no controller is found to handle the request.
            config.Services.Replace(typeof(IHttpControllerSelector), new HttpNotFoundAwareControllerSelector(config));

            // Add a custom action selector that returns HTTP 404 response when no action is found to handle the request.
            config.Services.Replace(typeof(IHttpActionSelector), new HttpNotFoundAwareActionSelector());

            // Return http error details for local requests only
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.LocalOnly;

            #endregion

            #region Routing
            //We map a custom HttpControllerHandler so that we can use session in
            //our filters to throw exceptions that we wouldn't otherwise be able to use.
            FieldInfo handlerFieldInfo = typeof(HttpControllerRouteHandler).GetField("_instance",
                BindingFlags.Static | BindingFlags.NonPublic);
            // Replaces a private static field inside Web API's route handler, so every routed
            // request gets a session-enabled handler. If the field is not found, this step is
            // skipped with no error and Web API requests run without session.
            if (handlerFieldInfo != null)
            {
                handlerFieldInfo.SetValue(null,
                    new Lazy<HttpControllerRouteHandler>(() => new SessionControllerRouteHandler(), true));
            }
            #endregion

            #region Filters
            // Add our filters that will be applied to all requests
            config.Filters.Add(new InvalidSessionFilterAttribute());
            #endregion

            #region custom startup actions
            // In addition to the base config, execute delegate passed
            if (onRegisterAction != null)
                onRegisterAction(config);
            #endregion
        }
    }

    /// <summary>
    /// This filter will determine if any requests throw an InvalidAppServerSessionException
    /// and translate that exception to a 409 Conflict.
    /// </summary>
    public class InvalidSessionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            // Other exceptions are left as they are for the default handling and the exception
            // logger.
            if ((context.Exception is InvalidAppServerSessionException) || (context.Exception is ServiceException && ((ServiceException)context.Exception).Error.ErrorCode == "SESSION_NOT_FOUND"))
            {
                context.Response = new System.Net.Http.HttpResponseMessage
                {
                    StatusCode = HttpStatusCode.Conflict
                };
            }
        }
    }
}
